namespace EasyFlow
{
    using System.Drawing;

    /// <summary>
    /// Einstellungen des Programms
    /// </summary>
    public class settings
    {
        //Zelleneinstellungen
        /// <summary>
        /// Präzision des Simulators
        /// </summary>
        public static Size zellengroesse = new Size(10, 0);

        /// <summary>
        /// Die Positions-Verschiebung wird nur beim Einlesen benutzt.
        /// Damit können Versatzfehler verschoben werden.
        /// </summary>
        public static Point position_offset = new Point(0,0);

        //generelle Grafik für Strassen
        /// <summary>
        /// die Strassenbreite beim Einlesen
        /// </summary>
        public static int strassenbreite = 8;

        /// <summary>
        /// Globale Pinselfarben für Strasse, Hintergrund und Fahrzeuge
        /// </summary>
        public static Brush farbe_Strasse = Brushes.Gray,farbe_Hintergrund = Brushes.LimeGreen,farbe_pkw = Brushes.White,farbe_bus = Brushes.Blue,farbe_lkw = Brushes.Red;
        
        /// <summary>
        /// Die Farbe der Bodenmarkierung: über- bzw. unterschreitbar.
        /// </summary>
        public static Color farbe_Bodenmarkierung = Color.White;

        // Relative Fahrzeugtypen

        /// <summary>
        /// Die relative Breite in Zellen.
        /// </summary>
        public static int pkw_breite = 3, pkw_laenge = 5,lkw_breite = 3,lkw_laenge = 15,bus_breite = 3,bus_laenge = 10,train_breite = 3,train_laenge = 30;

        /// <summary>
        /// Der Zoomfaktor von der Simulationsdarstellung.
        /// Der Maus wird die neue Zelle, die unter oder über
        /// der Mausposition liegt, zurückgegeben.
        /// </summary>
        public static int zoomfaktor = 2;

        // Autoroutenparameter

        /// <summary>
        /// die Verkehrsstärke in Autos/sec,
        /// die Anzahl der PKW, Busse, LKW in percent
        /// </summary>
        public static int verkehrsstaerke = 12, lkw_anteil = 10,bus_anteil = 20,pkw_anteil = 70;
    }
}
