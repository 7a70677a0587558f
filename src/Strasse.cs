/*
 * A directed road from parentKreuzung to neighborKreuzung, split into a grid of cells per lane
 * that holds occupant IDs, with an optional signal that decides whether traffic may pass. Setting
 * laenge derives the cell count and rebuilds the grid, so fahrstreifen must be set first.
 */
using System;

namespace EasyFlow
{
    public class Strasse:Strassennetz
    {
        public enum stype { Autobahn, Bundesstrasse, Landesstrasse, Nebenstrasse, Bahn, Fluss }
        // Road

        public string ID;
        public string name;
        public string[,] zellen;
        public int fahrstreifen;
        public int geschwindigkeit;
        public stype type;
        private double _laenge;
        public int zellen_anzahl;
        public double winkel;
        public Regelung ampel;
        private string _parentKreuzung;
        private string _neighborKreuzung;

        public string parentKreuzung
        {
            get { return _parentKreuzung; }
            set { _parentKreuzung = value; }
        }

        public string neighborKreuzung
        {
            get { return _neighborKreuzung; }
            set { _neighborKreuzung = value; }
        }

        private static int autoid;

        public Strasse(string sid, string parentKreuzung, string neighborKreuzung)
        {
            ID = sid;
            type = stype.Bundesstrasse;
            fahrstreifen = 2;
            geschwindigkeit = 100;
            this.parentKreuzung = parentKreuzung;
            this.neighborKreuzung = neighborKreuzung;
        }

        public Strasse()
        {
            // Auto IDs S0, S1, and so on share one counter that reset() zeroes.
            ID = "S" + autoid++;
            type = stype.Bundesstrasse;
            fahrstreifen = 2;
            geschwindigkeit = 100;
        }

        public double laenge
        {
            get
            {
                return _laenge;
            }
            set
            {
                _laenge = value;
                // Convert.ToInt16 rounds to the nearest value with ties to even: a length of 85
                // over cells 10 wide gives 8.5, so 8 cells; more than 32767 cells throws. The new
                // grid starts empty, dropping every occupant.
                zellen_anzahl = Convert.ToInt16(_laenge / settings.zellengroesse.Width);
                zellen = new string[fahrstreifen, zellen_anzahl];
            }
        }

        /// <summary>
        /// Prüft, ob die Ampel der Straße die Durchfahrt erlaubt
        /// </summary>
        /// <returns>True gibt freie Fahrt frei
        /// False keine freie fahrt</returns>
        public bool freieFahrt()
        {
            if (ampel == null)
                return true; // keine Ampel
            if (ampel.zustand == Regelung.astate.green)
                return true; // wenn ampel grün zeigen
            return false; // wenn ampel rot zeigen
        }

        public Strasse Clone()
        {
            // Shallow copy: the clone shares the zellen grid and the ampel with the original until
            // either is reassigned.
            return (Strasse)this.MemberwiseClone();
        }

        public static void reset()
        {
            autoid = 0;
        }
    }
}
