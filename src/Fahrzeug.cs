#pragma warning disable 1591

namespace EasyFlow
{
    using System;
    using System.Drawing;

    /// <summary>
    ///Basisklasse für Verkehrsteilnehmer.
    ///Die Objekte müssen sich durch das Strassennetz bewegen.
    ///Dies geschieht mit Hilfe der Route-Klasse.
    ///Verkehrsteilnehmer sind: PKW, LKW, Busse
    /// </summary>
    public class Fahrzeug : Strassennetz
    {
        /// <summary>
        /// die Fahrzeug-ID
        /// </summary>
        public string ID;
        /// <summary>
        /// die Anzeigefarbe
        /// </summary>
        public Brush farbe;

        /// <summary>
        /// der Fahrzeugtyp
        /// </summary>
        public enum ftype
        {
            PKW,
            LKW,
            Bus,
            Motorrad,
            Train,
            Schiff,
        }

        /// <summary>
        /// der Fahrzeugtyp
        /// </summary>
        public ftype type;
        /// <summary>
        /// die Geschwindigkeit in Meter/Zelle
        /// </summary>
        public int geschwindigkeit;

        /// <summary>
        /// die Fahrtroute
        /// </summary>
        public string route;
        /// <summary>
        /// der Routenindex
        /// </summary>
        public int route_index;


        /// <summary>
        /// die aktuelle X/Y-Position
        /// </summary>
        public PointF position;
        /// <summary>
        /// der Strassen-Index
        /// </summary>
        public string strasse;
        /// <summary>
        /// der Zellen-Index
        /// </summary>
        public int zelle;
        /// <summary>
        /// der Fahrstreifen-Index
        /// </summary>
        public int fahrstreifen;

        /// <summary>
        /// Betriebsbereitschaft
        /// </summary>
        public bool betriebsbereit;
        /// <summary>
        /// Defektzeit
        /// </summary>
        public int defektdauer;

        /// <summary>
        /// Zählervariable für die Autoindex-Vergabe
        /// </summary>
        private static int autoid = 0;

        /// <summary>
        /// Konstruktor für die Klasse Auto
        /// </summary>
        public Fahrzeug()
        {
            // Post-increment gives F0, F1, ... in creation order; ids restart at F0 after reset(),
            // so vehicles from before a reset can collide with new ones.
            this.ID = "F" + autoid++;

            // Every vehicle starts as a car with the car colour; a caller changing type must also
            // change farbe, it is not derived.
            this.farbe = settings.farbe_pkw;
            this.geschwindigkeit = 100;
            this.type = ftype.PKW;
            this.zelle = 0;
            this.fahrstreifen = 0;
            // Route R1 must exist in netz.routen before restart() runs, or the dictionary lookup
            // there throws.
            this.route = "R1";
            this.betriebsbereit = true;
        }

        /// <summary>
        /// Zählervariable für die Auto-ID zurücksetzen
        /// </summary>
        public static void reset()
        {
            // Call together with Route.reset, Regelung.reset and Baustelle.reset when a net is
            // reloaded so all generated ids start again at zero.
            autoid = 0;
        }

        /// <summary>
        /// Das Fahrzeug wird an seinen Startpunkt gesetzt.
        /// Die Route muss:
        /// a.
        /// Route setzen
        /// b.
        /// Startkreuzung setzen
        /// c.
        /// Linker Fahrstreifen wird automatisch gesetzt.
        /// </summary>
        /// <param name="netz"></param>
        public void restart(Strassennetz netz)
        {
            // route_index 0 means the next junction to reach is kreuzungen[0]; strassen_wechsel
            // advances it.
            this.route_index = 0;
            this.zelle = 0;
            this.fahrstreifen = 0;

            //Route-Index muss auf die erste Kreuzung eingestellt sein
            string beginn = netz.routen[route].beginn;
            string ende;
            //Wenn keine Kreuzung angegeben ist, dann wird die Ende-Kreuzung genommen
            if (netz.routen[route].kreuzungen.Count > 0)
                ende = netz.routen[route].kreuzungen[0];
            else
                ende = netz.routen[route].ende;
            // The first street runs from the start junction to the first listed junction, or
            // straight to the end junction for a route with no intermediate junctions.
            strasse = netz.findStrasse(beginn, ende);

            // The vehicle is drawn at the start junction; bewegen then shifts it one cell width
            // per step along the street angle.
            position = netz.net[beginn].position;
            Strasse s = netz.strassen[strasse];

            // Lane 0 is passed as the normal lane; fahrstreifen_setzen mirrors it to lane 1 for
            // streets pointing leftwards and picks the entry cell by direction.
            this.fahrstreifen_setzen(s, 0);
        }

        /// <summary>
        /// Fahrzeug bewegen: nach vorn
        /// Die Strasse wird hierbei auch sicherheitshalber angegeben.
        /// </summary>
        /// <param name="s"></param>
        public void bewegen(Strasse s)
        {
            // A broken-down vehicle keeps its cell occupied and counts defektdauer down; with
            // defektdauer 3 it stays put for 3 calls and is ready again on the 4th.
            if (betriebsbereit)
            {
                // The old cell is cleared before the new one is written, so the grid never holds
                // the same id twice.
                s.zellen[fahrstreifen, zelle] = null;
                // A leading "-" marks the reverse direction of a street: it is driven from the
                // last cell towards cell 0.
                if (s.ID.Substring(0, 1) == "-")
                {
                    this.zelle--;
                }
                else
                {
                    this.zelle++;
                }
                // No bounds check here; callers must test strassenende_erreicht first, or the
                // index runs off the grid.
                s.zellen[fahrstreifen, zelle] = ID;

                // With cell width 10 and angle 0 the drawn position moves 10 units in X per step.
                position.X += (float)(settings.zellengroesse.Width * Math.Cos(s.winkel));
                position.Y += (float)(settings.zellengroesse.Width * Math.Sin(s.winkel));
            }
            else
            {
                if (defektdauer > 0) defektdauer--;
                else
                {
                    betriebsbereit = true;
                }
            }
        }

        /// <summary>
        /// Fahrstreifen wechseln
        /// </summary>
        /// <param name="s"></param>
        public void fahrstreifen_wechsel(Strasse s, int fahrspur)
        {
            // For leftward-pointing streets lane numbers are swapped so that the requested lane
            // keeps the same side relative to travel.
            if ((s.winkel > Math.PI / 2 && s.winkel <= Math.PI * 3 / 2) || (s.winkel <= -Math.PI / 2))
            {
                if (fahrspur == 1) fahrspur = 0; else fahrspur = 1;
            }

            // Moving to a higher lane needs that lane to exist: s.fahrstreifen is the lane count,
            // so with 2 lanes only lane 1 is accepted.
            if (fahrspur > this.fahrstreifen && s.fahrstreifen > fahrspur)
            {
                s.zellen[fahrstreifen, zelle] = null;
                fahrstreifen = fahrspur;
                s.zellen[fahrstreifen, zelle] = ID;

                // The sideways shift is half a road width, perpendicular to the street angle; its
                // sign flips for the left-pointing quadrants.
                if ((s.winkel > Math.PI / 2 && s.winkel <= Math.PI) || (s.winkel <= -Math.PI / 2))
                {
                    position.X -= (float)(settings.strassenbreite/2 * Math.Sin(s.winkel));
                    position.Y += (float)(settings.strassenbreite/2 * Math.Cos(s.winkel));
                }
                else
                {
                    position.X += (float)(settings.strassenbreite / 2 * Math.Sin(s.winkel));
                    position.Y -= (float)(settings.strassenbreite / 2 * Math.Cos(s.winkel));
                }
            }
            // A lower lane is always present, so no lane-count check is made here.
            if (fahrspur < this.fahrstreifen)
            {
                s.zellen[fahrstreifen, zelle] = null;
                fahrstreifen = fahrspur;
                s.zellen[fahrstreifen, zelle] = ID;

                if ((s.winkel > Math.PI / 2 && s.winkel <= Math.PI) || (s.winkel <= -Math.PI / 2))
                {
                    position.X += (float)(settings.strassenbreite / 2 * Math.Sin(s.winkel));
                    position.Y -= (float)(settings.strassenbreite / 2 * Math.Cos(s.winkel));
                }
                else
                {
                    position.X -= (float)(settings.strassenbreite / 2 * Math.Sin(s.winkel));
                    position.Y += (float)(settings.strassenbreite / 2 * Math.Cos(s.winkel));
                }
            }
            // A lane change also advances one cell, so it is a diagonal move.
            this.bewegen(s);
        }

        /// <summary>
        /// Fahrstreifen setzen
        /// </summary>
        /// <param name="s"></param>
        public void fahrstreifen_setzen(Strasse s, int fahrspur)
        {
            this.fahrstreifen = fahrspur;
            if ((s.winkel > Math.PI / 2 && s.winkel <= Math.PI * 3 / 2) || (s.winkel <= -Math.PI / 2))
            {
                if (fahrspur == 1) this.fahrstreifen = 0; else this.fahrstreifen = 1;
            }

            if (s.ID.Substring(0, 1) == "-")
            {
                zelle = s.zellen_anzahl - 1;
            }
            else
            {
                zelle = 0;
            }
        }

        /// <summary>
        /// Normalspur ist frei?
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool normalspur_wieder_frei(Strasse s)
        {
            int vorzeichen = 1;
            if (s.ID.Substring(0, 1) == "-") vorzeichen = -1;

            // Right-pointing streets: returning from lane 1 needs lane 0 free both beside the
            // vehicle and one cell ahead.
            if (s.winkel <= Math.PI / 2 && s.winkel > -Math.PI / 2 && fahrstreifen == 1 && s.zellen[0, zelle] == null && s.zellen[0, zelle + vorzeichen] == null)
            { //von 4 Uhr bis 10 Uhr
                //Ergebnis: links fahren
                return true;
            }

            // Left-pointing streets use mirrored lanes, so the normal lane is 1 here.
            if ((s.winkel > Math.PI / 2 || s.winkel <= -Math.PI / 2) && fahrstreifen == 0 && s.zellen[1, zelle] == null && s.zellen[1, zelle + vorzeichen] == null)
            { //von 10 Uhr bis 4 Uhr
                //Ergebnis: rechts fahren
                return true;
            }

            return false;
        }

        /// <summary>
        /// Normalspur vordere Zelle frei
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public string normalspur_frei(Strasse s)
        {
            // Returns the id in the next cell ahead, or null if free; at the street end the index
            // falls outside the grid.
            if (s.ID.Substring(0, 1) == "-")
                return s.zellen[fahrstreifen, zelle - 1];
            else
                return s.zellen[fahrstreifen, zelle + 1];
        }

        /// <summary>
        /// Ausfahrt der Kreuzung frei?
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public string kreuzungsausfahrt_frei(Strasse s)
        {
            int fs;
            fs = 0;
            // The exit cell is on lane 1 for leftward streets because lanes are mirrored there.
            if (s.winkel > Math.PI / 2 && s.winkel <= Math.PI * 3 / 2 || (s.winkel <= -Math.PI / 2))
            { //von 3 Uhr bis 9 Uhr
                fs = 1;
            }

            // The entry cell of a reversed street is its last cell, since traffic there runs
            // towards cell 0.
            if (s.ID.Substring(0, 1) == "-")
                return s.zellen[fs, s.zellen_anzahl - 1];
            else
                return s.zellen[fs, 0];
        }

        /// <summary>
        /// Die Überholspur ist frei?
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool ueberholspur_frei(Strasse s)
        {
            int vorzeichen = 1;
            if (s.ID.Substring(0, 1) == "-") vorzeichen = -1;

            // Both the cell beside and the next one ahead on the other lane must be empty before
            // pulling out.
            if (s.winkel <= Math.PI / 2 && s.winkel > -Math.PI / 2 && fahrstreifen == 0 && s.zellen[1, zelle] == null && s.zellen[1, zelle + vorzeichen] == null)
            { //von 4 Uhr bis 10 Uhr
                //Ergebnis: frei -> links fahren
                return true;
            }

            if ((s.winkel > Math.PI / 2 || s.winkel <= -Math.PI / 2) && fahrstreifen == 1 && s.zellen[0, zelle] == null && s.zellen[0, zelle + vorzeichen] == null)
            { //von 10 Uhr bis 4 Uhr
                //Ergebnis: frei -> rechts fahren
                return true;
            }

            return false;
        }

        /// <summary>
        /// Überholspur bis zu einer Anzahl von Zellen frei
        /// </summary>
        /// <param name="s"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public bool ueberholsicht_frei(Strasse s, int count)
        {
            int i, vorzeichen, fs;
            i = 0;
            vorzeichen = 1;
            fs = 1;
            if (s.ID.Substring(0, 1) == "-")
            {
                vorzeichen = -1;
                // The view of count cells must fit inside the street; otherwise overtaking is
                // refused rather than checked past the end.
                if (zelle < count) return false;
            }
            else
            {
                if (zelle > s.zellen_anzahl - count) return false;
            }

            if ((s.winkel > Math.PI / 2 && s.winkel <= Math.PI * 3 / 2) || (s.winkel <= -Math.PI / 2))
            {
                if (fahrstreifen == 1) fs = 0; else fs = 1;
            }

            // Scans count cells on the other lane starting beside the vehicle: with count 3 these
            // are offsets 0, 1, 2 in travel direction.
            while(count-- > 0)
            {
                if (s.zellen[fs, zelle + (i * vorzeichen)] != null)
                    return false;
                i++;
            }

            return true;
        }

        /// <summary>
        /// Einordnen nach überholen möglich
        /// </summary>
        /// <param name="s"></param>
        /// <param name="count"></param>
        /// <param name="minfrei"></param>
        /// <returns></returns>
        public bool einordnen_moeglich(Strasse s, int count, int minfrei)
        {
            int i, frei, vorzeichen, fs;
            i = frei = 0;
            vorzeichen = 1;
            fs = 0;
            if (s.ID.Substring(0, 1) == "-")
            {
                vorzeichen = -1;
                // Refused when count cells ahead would leave the street.
                if (zelle < count) return false;
            }
            else
            {
                if (zelle >= s.zellen_anzahl - count) return false;
            }

            if ((s.winkel > Math.PI / 2 && s.winkel <= Math.PI * 3 / 2) || (s.winkel <= -Math.PI / 2))
            {
                fs = 1;
            }

            // Scans from the farthest cell back towards the vehicle and needs minfrei consecutive
            // empty cells; any occupied cell resets the run.
            for (i = count; count-- > 0; i--)
            {
                if (s.zellen[fs, zelle + (i * vorzeichen)] == null)
                    frei++;
                else
                    frei = 0;
                if (frei >= minfrei) return true;
            }

            return false;
        }

        /// <summary>
        /// Das Ende der Strasse wird erreicht?
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool strassenende_erreicht(Strasse s)
        {
            // The last cell in travel direction is 0 for reversed streets and zellen_anzahl - 1
            // otherwise.
            if ((s.ID.Substring(0, 1) == "-" && zelle == 0) || (s.ID.Substring(0, 1) != "-" && zelle == s.zellen_anzahl - 1))
                return true;

            return false;
        }

        /// <summary>
        /// Umkehren möglich?
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool umkehren_moeglich(Strasse s)
        {
            int fs = 1;
            // Reversing needs the cell beside the vehicle on the opposite lane free; the lane is
            // chosen from the street id's direction sign.
            if (strasse.Substring(0, 1) == "-") fs = 0;
            if (s.zellen[fs, zelle] == null)
                return true;
            return false;
        }

        /// <summary>
        /// Umkehren!
        /// </summary>
        /// <param name="s"></param>
        public void umkehren(Strasse s)
        {
            // The grid change happens on the current street s, before the id is switched to the
            // opposite direction.
            spur_wechsel(s);
            if (strasse.Substring(0, 1) == "-")
                strasse = strasse.Substring(1, strasse.Length - 1);
            else
                strasse = "-" + strasse;
            // A turned vehicle has no route any more; strassen_wechsel then stops advancing
            // route_index.
            route = null;
        }

        /// <summary>
        /// Spur wechsel: nur nutzbar in der Fahrzeug-Klasse
        /// </summary>
        /// <param name="s"></param>
        private void spur_wechsel(Strasse s)
        {
            s.zellen[fahrstreifen, zelle] = null;
            if (fahrstreifen == 0) fahrstreifen = 1; else fahrstreifen = 0;
            s.zellen[fahrstreifen, zelle] = ID;

            if (s.ID.Substring(0, 1) != "-")
            {
                if ((s.winkel > Math.PI / 2 && s.winkel <= 3 * Math.PI / 2) || (s.winkel <= -Math.PI / 2))
                {
                    // Besides the lane switch the drawn position moves one cell width, forwards or
                    // backwards depending on direction and quadrant.
                    position.X -= (float)(settings.zellengroesse.Width * Math.Cos(s.winkel));
                    position.Y -= (float)(settings.zellengroesse.Width * Math.Sin(s.winkel));
                }
                else
                {
                    position.X += (float)(settings.zellengroesse.Width * Math.Cos(s.winkel));
                    position.Y += (float)(settings.zellengroesse.Width * Math.Sin(s.winkel));
                }
            }
            else
            {
                if ((s.winkel > Math.PI / 2 && s.winkel <= 3 * Math.PI / 2) || (s.winkel <= -Math.PI / 2))
                {
                    position.X += (float)(settings.zellengroesse.Width * Math.Cos(s.winkel));
                    position.Y += (float)(settings.zellengroesse.Width * Math.Sin(s.winkel));
                }
                else
                {
                    position.X -= (float)(settings.zellengroesse.Width * Math.Cos(s.winkel));
                    position.Y -= (float)(settings.zellengroesse.Width * Math.Sin(s.winkel));
                }
            }
        }

        /// <summary>
        /// Strassen wechseln
        /// </summary>
        /// <param name="netz"></param>
        /// <param name="s"></param>
        public void strassen_wechsel(Strassennetz netz, Strasse s)
        {
            // The vehicle is placed at the new street's start junction and enters at its entry
            // cell on the normal lane.
            position = netz.net[s.parentKreuzung].position;
            this.strasse = s.ID;
            this.fahrstreifen_setzen(s, 0);
            s.zellen[fahrstreifen, zelle] = ID;
            // route_index only advances while a route is set; turned vehicles have none.
            if (route != null) route_index++;
        }

        /// <summary>
        /// Wartepflicht auf der Strasse
        /// </summary>
        /// <param name="s"></param>
        public bool wartepflicht(Strassennetz netz, Strasse sneu)
        {
            Strasse salt = netz.strassen[strasse];
            // k is the junction at the far end of the current street, the one the vehicle is about
            // to cross.
            Kreuzung k = netz.net[salt.neighborKreuzung];
            //gleiche Strasse
            if (sneu.winkel == salt.winkel)
            {
                if (vorrang_rechtskommender(netz, k, salt))
                    return true;
            }
            //Abbiegen nach rechts/links wird unterschiedsfrei behandelt
            //Rechtsabbiegen
            else if ((sneu.winkel - salt.winkel >= Math.PI/2 && sneu.winkel - salt.winkel < Math.PI) || (sneu.winkel == -Math.PI/2 && salt.winkel == Math.PI))
            {
                // A difference from 90 up to 180 degrees counts as a right turn, plus the
                // wraparound case from angle PI to -PI/2; these never wait.
                return false; //Rechtsabbieger haben auf jeden Fall Vorfahrt
            }
            else
            {
                if (vorrang_rechtskommender(netz, k, salt))
                    return true;
                else if (vorrang_gegenverkehr(netz, k, salt))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Vorfahrt folgender Fahrzeug, die rechts einordnen
        /// </summary>
        /// <param name="netz"></param>
        /// <param name="k"></param>
        /// <param name="salt"></param>
        /// <returns></returns>
        private bool vorrang_rechtskommender(Strassennetz netz, Kreuzung k, Strasse salt)
        {
            Strasse s;
            Strasse sProbe;
            // Junctions with fewer than three streets have no crossing traffic, so no one has
            // priority.
            if (k.strassenid.Count < 3)
                return false;
            foreach (string strassenid in k.strassenid)
            {
                sProbe = netz.strassen[strassenid];

                if (strassenid.Substring(0, 1) == "-")
                    s = netz.strassen[strassenid.Substring(1)];
                else if (!netz.strassen.TryGetValue("-" + strassenid, out s))
                    continue; // Einbahnstrasse: von ihr kommt niemand an die Kreuzung
                //Winkelvergleich
                if (((sProbe.winkel - salt.winkel >= Math.PI / 2 && sProbe.winkel - salt.winkel < Math.PI) || (sProbe.winkel == -Math.PI / 2 && salt.winkel == Math.PI)) && strassenid.Substring(0, 1) != "-")
                {
                    // If the opposite direction of the probed street is blocked, traffic from
                    // there is treated as unable to move and gives no priority.
                    if (!s.freieFahrt()) return false;
                    // Only a vehicle in the entry cell of the probed street counts as arriving;
                    // cells further back are ignored.
                    if (sProbe.zellen[1, 0] != null) return true;
                }
                else if ((sProbe.winkel - salt.winkel >= Math.PI / 2 && sProbe.winkel - salt.winkel < Math.PI) || (sProbe.winkel == -Math.PI / 2 && salt.winkel == Math.PI && strassenid.Substring(0, 1) == "-"))
                {
                    if (!s.freieFahrt()) return false;
                    if (sProbe.zellen[0, sProbe.zellen_anzahl - 1] != null) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Prüfen, ob Fast-Gegenverkehr wartet
        /// </summary>
        /// <param name="k"></param>
        /// <param name="salt"></param>
        /// <returns></returns>
        private bool vorrang_gegenverkehr(Strassennetz netz, Kreuzung k, Strasse salt)
        {
            Strasse s;
            Strasse sProbe;
            // Fewer than three streets means no oncoming traffic to yield to.
            if (k.strassenid.Count < 3)
                return false;
            foreach (string strassenid in k.strassenid)
            {
                sProbe = netz.strassen[strassenid];

                if (strassenid.Substring(0, 1) == "-")
                    s = netz.strassen[strassenid.Substring(1)];
                else if (!netz.strassen.TryGetValue("-" + strassenid, out s))
                    continue; // Einbahnstrasse: von ihr kommt niemand an die Kreuzung
                //Winkelvergleich, um nur parallel verlaufende Strassen zu erfassen
                if (sProbe.winkel == salt.winkel && strassenid.Substring(0, 1) != "-")
                {
                    if (!s.freieFahrt()) return false;
                    if (sProbe.zellen[1, 0] != null) return true;
                }
                else if (sProbe.winkel == salt.winkel && strassenid.Substring(0, 1) == "-")
                {
                    if (!s.freieFahrt()) return false;
                    if (sProbe.zellen[0, sProbe.zellen_anzahl - 1] != null) return true;
                }
            }

            return false;
        }
    }
}
