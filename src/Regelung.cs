namespace EasyFlow
{
    using System.Drawing;

    /// <summary>
    /// Regelung von Autobahnauffahrten und Kreuzungen:
    /// es gibt verschiedene Regelverfahren:
    /// - ungeregelt (Ratzfatz weiterfahren)
    /// - prioritaet: wer zuerst kommt, zuerst dran
    /// - automatische Ampel: Umschaltung nach ablaufender Zeit
    /// - manuelle Ampel: Umschaltung per Mausklick
    /// </summary>
    public class Regelung : Strassennetz
    {
        #region Declarations

        /// <summary>
        /// die Regelverfahren als enumerierte Typen
        /// </summary>
        public enum atype
        {
            ungeregelt,
            automatisch,
            manuell,
            prioritaet,
        }

        /// <summary>
        /// mögliche Zustände der Ampelanlagen
        /// </summary>
        public enum astate
        {
            red,
            orange,
            green,
            yellow,
        }

        /// <summary>
        /// Zählervariable für die Ampel-ID
        /// </summary>
        private static int autoid = 0;

        /// <summary>
        /// Ampel-Identifizierung
        /// Format: A + (Zahl)
        /// </summary>
        public string ID;

        /// <summary>
        /// weitere Informationen zur Ampel
        /// </summary>
        public string info;

        /// <summary>
        /// Typ des Regelverfahrens
        /// </summary>
        public atype type;

        #region Zeit-Angaben für den Ampelzyklus

        /// <summary>
        /// rote Halte-Zeit in Sekunden
        /// </summary>
        public int time_red;

        /// <summary>
        /// rot + gelb gleichzeitige Anzeige in Sekunden
        /// </summary>
        public int time_redyellow;

        /// <summary>
        /// grüne Freigabe in Sekunden
        /// </summary>
        public int time_green;

        /// <summary>
        /// gelbe Sicherung in Sekunden
        /// </summary>
        public int time_yellow;

        /// <summary>
        /// der Zählerstand in Sekunden
        /// </summary>
        public int time_count;

        #endregion Zeit-Angaben für den Ampelzyklus

        /// <summary>
        /// der aktuelle Zustand der Ampelanlage
        /// </summary>
        public astate zustand;

        /// <summary>
        /// der Strassenname, der geregelt werden soll
        /// </summary>
        public string strasse;
        /// <summary>
        /// der Fahrstreifen, der geregelt werden soll
        /// </summary>
        public int fahrstreifen;

        /// <summary>
        /// Position für die Symbol-Anzeige
        /// </summary>
        public PointF position;

        #endregion Declarations

        #region Initialization

        /// <summary>
        /// Konstruktor für benutzerdefinierte Ampel-ID
        /// </summary>
        /// <param name="id"></param>
        public Regelung(string id)
        {
            this.ID = id;
            // Named controls default to priority rule, generated ones to an automatic light.
            this.type = atype.prioritaet;

            this.fahrstreifen = 0; //an welchem Fahrstreifen muss geregelt werden?

            // A full automatic cycle with these defaults is 20 + 5 + 20 + 3 = 48 seconds.
            this.time_red = 20;
            this.time_redyellow = 5;
            this.time_green = 20;
            this.time_yellow = 3;

            this.time_count = 0;

            // Every light starts red with its counter at 0.
            this.zustand = astate.red;
        }

        /// <summary>
        /// Konstruktor für die Regelung: automatisch generierte Ampel-ID
        /// </summary>
        public Regelung()
        {
            this.ID = "A" + autoid++;
            this.type = atype.automatisch; //automatisch umschaltende Ampel

            this.time_red = 20;
            this.time_redyellow = 5;
            this.time_green = 20;
            this.time_yellow = 3;

            this.time_count = 0;

            this.zustand = astate.red;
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
        /// Ampel manuell umschalten
        /// </summary>
        public void umschalten()
        {
            // A manual click turns any non-green state green and green red, skipping the yellow
            // phases.
            if (this.zustand == astate.red || this.zustand == astate.orange || this.zustand == astate.yellow)
                this.zustand = astate.green;
            else if (this.zustand == astate.green)
                this.zustand = astate.red;
        }
    }
}
