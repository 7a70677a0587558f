using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EasyFlow
{
    /// <summary>
    /// Hauptfenster: liest ein Strassennetz ein, stellt es dar
    /// und lässt die Verkehrssimulation darauf laufen.
    /// </summary>
    public partial class frmEasyFlow : Form
    {
        #region Declarations

        /// <summary>
        /// das aktuelle Strassennetz
        /// </summary>
        internal Strassennetz netz = new Strassennetz();

        /// <summary>
        /// die Verschiebung der Darstellung in Pixeln, damit beim Zoomen
        /// der Punkt unter der Maus stehen bleibt
        /// </summary>
        internal PointF verschiebung = new PointF(0, 0);

        /// <summary>
        /// der Zufallsgenerator für den neuen Verkehr
        /// </summary>
        private Random zufall = new Random();

        /// <summary>
        /// die Anzeigefarben der Ampelzustände: red, orange, green, yellow
        /// </summary>
        private static readonly Brush[] ampelfarben = { Brushes.Red, Brushes.Orange, Brushes.Green, Brushes.Yellow };

        #endregion Declarations

        #region Initialization

        /// <summary>
        /// Konstruktor für das Hauptfenster
        /// </summary>
        public frmEasyFlow()
        {
            InitializeComponent();
            // The designer does not list MouseWheel, so it is wired here; the wheel goes to the
            // control with the focus, so the panel takes it when the mouse enters.
            simPanel.MouseWheel += new MouseEventHandler(simPanel_MouseWheel);
            simPanel.MouseEnter += delegate { simPanel.Focus(); };
        }

        #endregion Initialization

        #region Einlesen

        private void tsbOeffnen_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            try
            {
                einlesen(openFileDialog1.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "EasyFlow", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            simPanel.Invalidate();
        }

        /// <summary>
        /// Liest eine Netzdatei ein und ersetzt das aktuelle Strassennetz.
        /// Eine Zeile je Element, Felder durch ";" getrennt.
        /// </summary>
        /// <param name="datei">der Pfad der Netzdatei</param>
        internal void einlesen(string datei)
        {
            string[] zeilen = File.ReadAllLines(datei);
            Strassennetz neu = new Strassennetz();

            Kreuzung.reset();
            Strasse.reset();
            Route.reset();
            Fahrzeug.reset();
            Regelung.reset();
            Baustelle.reset();

            foreach (string zeile in zeilen)
            {
                if (zeile.Trim() == "" || zeile.StartsWith("#"))
                    continue;
                string[] feld = zeile.Split(';');
                switch (feld[0])
                {
                    case "Kreuzung":
                        Kreuzung k = new Kreuzung(feld[1]);
                        k.position = new Point(int.Parse(feld[2]) + settings.position_offset.X, int.Parse(feld[3]) + settings.position_offset.Y);
                        neu.addKreuzung(k);
                        break;
                    case "Strasse":
                        Strasse s = new Strasse(feld[1], feld[2], feld[3]);
                        s.fahrstreifen = int.Parse(feld[4]);
                        neu.addStrasse(s);
                        break;
                    case "Route":
                        Route r = new Route(feld[1]);
                        r.type = (Route.rtype)Enum.Parse(typeof(Route.rtype), feld[2]);
                        r.beginn = feld[3];
                        r.ende = feld[4];
                        for (int i = 5; i < feld.Length; i++)
                            r.addAbschnitt(feld[i]);
                        neu.addRoute(r);
                        break;
                    case "Regelung":
                        Regelung a = new Regelung(feld[1]);
                        a.strasse = feld[2];
                        a.type = (Regelung.atype)Enum.Parse(typeof(Regelung.atype), feld[3]);
                        neu.addRegelung(a);
                        break;
                    case "Baustelle":
                        Baustelle b = new Baustelle();
                        b.ID = feld[1];
                        b.strasse = feld[2];
                        b.zelle = int.Parse(feld[3]);
                        b.fahrstreifen = int.Parse(feld[4]);
                        neu.addBaustelle(b);
                        break;
                    default:
                        throw new FormatException("Unbekannte Zeile: " + zeile);
                }
            }
            netz = neu;
        }

        #endregion Einlesen

        #region Simulation

        private void tsbStartStop_Click(object sender, EventArgs e)
        {
            timer1.Enabled = !timer1.Enabled;
        }

        private void tsbSchritt_Click(object sender, EventArgs e)
        {
            schritt();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            schritt();
        }

        /// <summary>
        /// Ein Simulationsschritt von einer Sekunde:
        /// Regelungen schalten, neuen Verkehr einsetzen, Fahrzeuge bewegen.
        /// </summary>
        internal void schritt()
        {
            foreach (Regelung a in netz.regelungen.Values)
                regeln(a);
            neuer_verkehr();
            // Oldest first, as the IDs count up, so that a vehicle moves before the ones behind it;
            // a copy, because vehicles at their destination leave the dictionary.
            foreach (Fahrzeug f in netz.fahrzeuge.Values.OrderBy(x => x.ID.Length).ThenBy(x => x.ID).ToList())
                fahren(f);
            simPanel.Invalidate();
        }

        /// <summary>
        /// Schaltet eine Regelung nach ihrem Regelverfahren
        /// </summary>
        /// <param name="a"></param>
        private void regeln(Regelung a)
        {
            switch (a.type)
            {
                case Regelung.atype.ungeregelt:
                    a.zustand = Regelung.astate.green;
                    break;
                case Regelung.atype.automatisch:
                    // astate lists the cycle in order: red, orange (red and yellow), green, yellow.
                    int[] dauer = { a.time_red, a.time_redyellow, a.time_green, a.time_yellow };
                    if (++a.time_count >= dauer[(int)a.zustand])
                    {
                        a.zustand = (Regelung.astate)(((int)a.zustand + 1) % dauer.Length);
                        a.time_count = 0;
                    }
                    break;
                case Regelung.atype.prioritaet:
                    // First come, first served among the priority lights into the same junction.
                    Strasse s = netz.strassen[a.strasse];
                    if (!netz.fahrzeuge.Values.Any(f => f.strasse == s.ID && f.strassenende_erreicht(s)))
                        a.zustand = Regelung.astate.red;
                    else if (!netz.regelungen.Values.Any(r => r.type == Regelung.atype.prioritaet && r.zustand == Regelung.astate.green && netz.strassen[r.strasse].neighborKreuzung == s.neighborKreuzung))
                        a.zustand = Regelung.astate.green;
                    break;
            }
        }

        /// <summary>
        /// Setzt nach den Autoroutenparametern neue Fahrzeuge auf zufällige Routen
        /// </summary>
        private void neuer_verkehr()
        {
            List<string> routen = netz.routen.Keys.ToList();
            for (int i = 0; i < settings.verkehrsstaerke && routen.Count > 0; i++)
            {
                Fahrzeug f = new Fahrzeug();
                int anteil = zufall.Next(100);
                if (anteil >= settings.pkw_anteil + settings.lkw_anteil)
                {
                    f.type = Fahrzeug.ftype.Bus;
                    f.farbe = settings.farbe_bus;
                }
                else if (anteil >= settings.pkw_anteil)
                {
                    f.type = Fahrzeug.ftype.LKW;
                    f.farbe = settings.farbe_lkw;
                }
                f.route = routen[zufall.Next(routen.Count)];
                f.restart(netz);
                // A try whose entry cell is taken is dropped.
                if (f.kreuzungsausfahrt_frei(netz.strassen[f.strasse]) == null)
                    netz.addFahrzeug(f);
            }
        }

        /// <summary>
        /// Bewegt ein Fahrzeug nach den Fahrregeln einen Schritt weiter
        /// </summary>
        /// <param name="f"></param>
        private void fahren(Fahrzeug f)
        {
            const int ueberholsicht = 2, einordnen_zellen = 2, einordnen_frei = 2;
            Strasse s = netz.strassen[f.strasse];

            if (!f.betriebsbereit)
            {
                // Only counts the breakdown time down.
                f.bewegen(s);
            }
            else if (!f.strassenende_erreicht(s))
            {
                string vorne = f.normalspur_frei(s);
                if (f.normalspur_wieder_frei(s) && f.einordnen_moeglich(s, einordnen_zellen, einordnen_frei))
                    f.fahrstreifen_wechsel(s, 0);
                else if (vorne == null)
                    f.bewegen(s);
                // Overtaking and turning need the second lane.
                else if (s.fahrstreifen > 1 && f.ueberholspur_frei(s) && f.ueberholsicht_frei(s, ueberholsicht))
                    f.fahrstreifen_wechsel(s, 1);
                else if (s.fahrstreifen > 1 && netz.baustellen.ContainsKey(vorne) && f.umkehren_moeglich(s))
                    f.umkehren(s);
            }
            else if (netz.ziel_erreicht(f))
            {
                netz.delFahrzeug(f.ID);
            }
            else
            {
                Strasse neu = netz.strassen[netz.neueStrasse_ermittlen(f)];
                // At a dead end a vehicle on the overtaking lane already stands in the exit cell.
                string ausfahrt = f.kreuzungsausfahrt_frei(neu);
                if (s.freieFahrt() && !f.wartepflicht(netz, neu) && (ausfahrt == null || ausfahrt == f.ID))
                {
                    // strassen_wechsel does not clear the old cell.
                    s.zellen[f.fahrstreifen, f.zelle] = null;
                    f.strassen_wechsel(netz, neu);
                }
            }
        }

        #endregion Simulation

        #region Darstellung

        private void simPanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.FillRectangle(settings.farbe_Hintergrund, simPanel.ClientRectangle);
            g.TranslateTransform(verschiebung.X, verschiebung.Y);
            g.ScaleTransform(settings.zoomfaktor, settings.zoomfaktor);

            using (Pen strasse = new Pen(settings.farbe_Strasse, settings.strassenbreite))
            using (Pen markierung = new Pen(settings.farbe_Bodenmarkierung, 1))
            {
                markierung.DashStyle = DashStyle.Dash;
                foreach (Strasse s in netz.strassen.Values)
                {
                    Point von = netz.net[s.parentKreuzung].position;
                    Point nach = netz.net[s.neighborKreuzung].position;
                    g.DrawLine(strasse, von, nach);
                    g.DrawLine(markierung, von, nach);
                }
            }

            foreach (Baustelle b in netz.baustellen.Values)
            {
                g.FillRectangle(Brushes.Orange, b.position.X - 3, b.position.Y - 3, 6, 6);
                g.DrawRectangle(Pens.Black, b.position.X - 3, b.position.Y - 3, 6, 6);
            }

            foreach (Regelung a in netz.regelungen.Values)
            {
                g.FillEllipse(ampelfarben[(int)a.zustand], a.position.X - 3, a.position.Y - 3, 6, 6);
                g.DrawEllipse(Pens.Black, a.position.X - 3, a.position.Y - 3, 6, 6);
            }

            foreach (Fahrzeug f in netz.fahrzeuge.Values)
            {
                Size groesse = fahrzeuggroesse(f.type);
                GraphicsState vorher = g.Save();
                g.TranslateTransform(f.position.X, f.position.Y);
                g.RotateTransform((float)(netz.strassen[f.strasse].winkel * 180 / Math.PI));
                g.FillRectangle(f.farbe, -groesse.Width / 2f, -groesse.Height / 2f, groesse.Width, groesse.Height);
                g.Restore(vorher);
            }
        }

        /// <summary>
        /// Länge und Breite eines Fahrzeugtyps aus den Einstellungen
        /// </summary>
        /// <param name="typ"></param>
        /// <returns></returns>
        private static Size fahrzeuggroesse(Fahrzeug.ftype typ)
        {
            switch (typ)
            {
                case Fahrzeug.ftype.LKW: return new Size(settings.lkw_laenge, settings.lkw_breite);
                case Fahrzeug.ftype.Bus: return new Size(settings.bus_laenge, settings.bus_breite);
                case Fahrzeug.ftype.Train: return new Size(settings.train_laenge, settings.train_breite);
                default: return new Size(settings.pkw_laenge, settings.pkw_breite);
            }
        }

        #endregion Darstellung

        #region Maus

        /// <summary>
        /// Rechnet einen Punkt der Simulationsdarstellung in Netzkoordinaten um
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private PointF netzpunkt(Point p)
        {
            return new PointF((p.X - verschiebung.X) / settings.zoomfaktor, (p.Y - verschiebung.Y) / settings.zoomfaktor);
        }

        /// <summary>
        /// Ein Klick auf eine manuelle Ampel schaltet sie um,
        /// ein Klick auf ein Fahrzeug lässt es liegenbleiben.
        /// </summary>
        internal void simPanel_MouseClick(object sender, MouseEventArgs e)
        {
            const float trefferabstand = 5;
            const int defektzeit = 10;
            PointF p = netzpunkt(e.Location);
            Func<PointF, bool> getroffen = q => Math.Abs(q.X - p.X) <= trefferabstand && Math.Abs(q.Y - p.Y) <= trefferabstand;

            Regelung a = netz.regelungen.Values.FirstOrDefault(r => getroffen(r.position));
            Fahrzeug f = netz.fahrzeuge.Values.FirstOrDefault(x => getroffen(x.position));
            if (a != null)
            {
                if (a.type == Regelung.atype.manuell)
                    a.umschalten();
            }
            else if (f != null)
            {
                f.betriebsbereit = false;
                f.defektdauer = defektzeit;
            }
            simPanel.Invalidate();
        }

        /// <summary>
        /// Das Mausrad ändert den Zoomfaktor um eins; der Punkt unter der Maus bleibt stehen.
        /// </summary>
        internal void simPanel_MouseWheel(object sender, MouseEventArgs e)
        {
            PointF p = netzpunkt(e.Location);
            settings.zoomfaktor = Math.Max(1, settings.zoomfaktor + Math.Sign(e.Delta));
            verschiebung = new PointF(e.X - p.X * settings.zoomfaktor, e.Y - p.Y * settings.zoomfaktor);
            simPanel.Invalidate();
        }

        #endregion Maus
    }
}
