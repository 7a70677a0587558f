namespace EasyFlow
{
    using System.Drawing;

    /// <summary>
    /// Definition von Baustellen - für die vorübergehende Sperrung von
    /// Fahrstreifen oder Strassen.
    /// </summary>
    public class Baustelle : Strassennetz
    {
        #region Declarations

        /// <summary>
        /// Auto-ID der Baustelle, wenn sie ohne ID angegeben wurde
        /// </summary>
        private static int autoid = 0;

        /// <summary>
        /// Baustellen-Identifizierung
        /// - automatische Erkennung: "Bau" + (Zahl)
        /// - manuelle Identifizierung
        /// </summary>
        public string ID;

        /// <summary>
        /// Informationen zu der Baustelle
        /// </summary>
        public string info;

        /// <summary>
        /// die zu sperrende Strasse
        /// </summary>
        public string strasse;
        /// <summary>
        /// die zu sperrende Zelle
        /// </summary>
        public int zelle;
        /// <summary>
        /// der zu sperrende Fahrstreifen
        /// </summary>
        public int fahrstreifen;

        /// <summary>
        /// die Position der Baustelle zum Symbol anzeigen
        /// die Position wird mit einem Symbol angezeigt.
        /// </summary>
        public PointF position;

        #endregion Declarations

        #region Initialization

        /// <summary>
        /// Constructor für Baustelle - automatische Namensgebung
        /// </summary>
        public Baustelle()
        {
            //automatisch generierter Eintrag
            this.ID = "Bau" + autoid;
            // A new roadwork blocks lane 0 cell 0 until strasse, zelle and fahrstreifen are set.
            this.fahrstreifen = 0;
            this.zelle = 0;
            // Incremented after the id is built, so the first roadwork is Bau0.
            autoid++;
        }

        /// <summary>
        /// Auto-ID der Baustelle zurücksetzen
        /// </summary>
        public static void reset()
        {
            autoid = 0;
        }

        #endregion Initialization
    }
}
