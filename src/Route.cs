namespace EasyFlow
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Routen von Verkehrsteilnehmern durch das Strassennetz
    /// </summary>
    public class Route : Strassennetz
    {
        #region Declarations

        /// <summary>
        /// Routentypen: einfache Angaben für automatische Routen.
        /// Random fährt ab der ersten Kreuzung zufällig bis zum Ende, die anderen folgen den Kreuzungen.
        /// </summary>
        public enum rtype
        {
            Fastest,
            Shortest,
            Static,
            Random
        }

        /// <summary>
        /// die Auto-ID der Routendefinition
        /// </summary>
        private static int autoid = 0;

        /// <summary>
        /// Die Route-ID
        /// </summary>
        public string ID;

        /// <summary>
        /// Weitere Routeninformationen
        /// </summary>
        public string info;

        /// <summary>
        /// Routentyp
        /// </summary>
        public rtype type;

        /// <summary>
        /// die Startkreuzung
        /// </summary>
        public string beginn;

        /// <summary>
        /// die Endkreuzung
        /// </summary>
        public string ende;

        /// <summary>
        /// die Liste der Kreuzungen
        /// </summary>
        public List<string> kreuzungen;

        #endregion Declarations

        #region Initialization

        /// <summary>
        /// Konstruktor für Route: benutzerdefinierter Routenname
        /// </summary>
        /// <param name="id"></param>
        public Route(string id)
        {
            this.ID = id;
            this.type = rtype.Static;

            // An empty list means the route goes straight from beginn to ende.
            this.kreuzungen = new List<string>();
        }

        /// <summary>
        /// Konstruktor für die Route: automatisch generierter Routenname
        /// </summary>
        public Route()
        {
            // Generated ids are R0, R1, ...; a user id given via the other constructor can collide
            // with them.
            this.ID = "R" + autoid++;
            this.type = rtype.Static;

            this.kreuzungen = new List<string>();
        }

        /// <summary>
        /// Routen, Autos, Baustellen... zurücksetzen
        /// </summary>
        public static void reset()
        {
            autoid = 0;
        }

        #endregion Initialization

        /// <summary>
        /// neue Kreuzung zur Route hinzufügen
        /// </summary>
        /// <param name="kid"></param>
        /// <returns></returns>
        public int addAbschnitt(string kid)
        {
            // Junctions are visited in the order added; duplicates are kept and the return value
            // is always 0.
            kreuzungen.Add(kid);
            return 0;
        }
    }
}
