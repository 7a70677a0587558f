/*
 * A junction with a screen position and the IDs of roads that start at it; as a Strassennetz it
 * also builds that class's empty dictionaries.
 */
using System.Collections.Generic;
using System.Drawing;

namespace EasyFlow
{
    public class Kreuzung:Strassennetz
    {
        public string name;
        // Contains IDs of driveways
        public List<string> strassenid;
        public Point position;

        private string _ID;

        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private static int autoid;

        public Kreuzung(string ID)
        {
            this.ID = ID;
            strassenid = new List<string>();
        }

        public Kreuzung()
        {
            // One shared counter gives K0, K1, and so on until reset() zeroes it.
            ID = "K" + autoid++;
            strassenid = new List<string>();
        }

        public static void reset()
        {
            autoid = 0;
        }
    }
}
