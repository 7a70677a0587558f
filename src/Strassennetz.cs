/*
 * Holds the road model as dictionaries keyed by ID: junctions, directed roads, routes, vehicles,
 * construction sites and signals. Junctions with positions must exist before roads, because each
 * added road takes its length and angle from the two junction positions and is listed under its
 * start junction. A two-way road is stored as two directed entries, X and -X. Vehicles and
 * construction sites claim a cell by writing their ID into the road's grid and the del methods
 * clear it, while neueStrasse_ermittlen and ziel_erreicht steer vehicles along fixed routes or at
 * random.
 */
using System;
using System.Collections.Generic;

namespace EasyFlow
{
    public class Strassennetz
    {
        // Network contains traffic nodes "Knotenpunkte"
        public Dictionary<string, Kreuzung> net;
        /// <summary>
        /// Directed roads keyed by ID; the opposite direction of road X, when present, is keyed -X.
        /// </summary>
        public Dictionary<string, Strasse> strassen;
        public Dictionary<string, Route> routen;
        public Dictionary<string, Fahrzeug> fahrzeuge;
        public Dictionary<string, Baustelle> baustellen;
        public Dictionary<string, Regelung> regelungen;
        private string _ID;
        // One Random for all calls, so calls in the same clock tick draw different roads.
        private static Random zufall = new Random();

        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public Strassennetz()
        {
            net = new Dictionary<string, Kreuzung>();
            strassen = new Dictionary<string, Strasse>();
            routen = new Dictionary<string, Route>();
            fahrzeuge = new Dictionary<string,Fahrzeug>();
            baustellen = new Dictionary<string, Baustelle>();
            regelungen = new Dictionary<string, Regelung>();
        }

        /// <summary>
        /// Fügt einen Knotenpunkt hinzu
        /// </summary>
        /// <param name="k"></param>
        public void addKreuzung(Kreuzung k)
        {
            // A junction whose ID is already present is ignored, so the first object stays.
            if (!net.ContainsKey(k.ID))
                net.Add(k.ID, k);
        }

        /// <summary>
        /// Erstellt einen Knotenpunkt
        /// </summary>
        /// <param name="kid">ID des Knotenpunkts</param>
        public void addKreuzung(string kid)
        {
            if (!net.ContainsKey(kid))
                net.Add(kid, new Kreuzung(kid));
        }

        /// <summary>
        /// Gibt den Knotenpunkt zurück, der über
        /// die Strasse der KreuzungsID zu erreichen ist.
        /// </summary>
        /// <param name="kid"></param>
        /// <returns></returns>
        public string getNachbarKreuzung(string kid)
        {
            Strasse lstrasse;
            // Returns the end junction of the first listed road that starts at kid, or an empty
            // string when none does; an unknown kid throws KeyNotFoundException.
            foreach(string sid in net[kid].strassenid)
            {
                lstrasse = strassen[sid];
                if (lstrasse.parentKreuzung == kid)
                    return lstrasse.neighborKreuzung;
            }
            return "";
        }

        public double getStrassenlaenge(string parentKreuzung, string neighborKreuzung)
        {
            double lx, ly, l;
            Kreuzung p = net[parentKreuzung];
            Kreuzung n = net[neighborKreuzung];
            lx = n.position.X - p.position.X;
            ly = n.position.Y - p.position.Y;

            // Euclidean distance between the two positions, e.g. (0,0) to (30,40) gives 50.
            l = Math.Abs(Math.Sqrt(lx * lx + ly * ly));

            return l;
        }

        public double suche_NachbarKreuzung_laenge(string parentKreuzung, string neighborKreuzung)
        {
            // Linear search for the first road running exactly from parent to neighbor; returns
            // its laenge, or 0 when either junction is unknown or no such road exists.
            if (net.ContainsKey(parentKreuzung) && net.ContainsKey(neighborKreuzung))
            {
                foreach (string sid in strassen.Keys)
                {
                    if (parentKreuzung == strassen[sid].parentKreuzung && neighborKreuzung == strassen[sid].neighborKreuzung)
                    {
                        return strassen[sid].laenge;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Fügt eine Strasse mit beiden Richtungen hinzu
        /// </summary>
        /// <param name="parentKreuzung"></param>
        /// <param name="neighborKreuzung"></param>
        public void addStrasse(string sid, string parentKreuzung, string neighborKreuzung)
        {
            // Each direction gets its own new Strasse with two lanes and its own cell grid, unlike
            // addStrasse(Strasse), which shares one grid between both directions.
            addFahrbahn(sid, parentKreuzung, neighborKreuzung);
            addFahrbahn("-" + sid, neighborKreuzung, parentKreuzung); // negative für die andere ID
        }

        /// <summary>
        /// Erstellt eine Fahrbahn (ungerichtet)
        /// </summary>
        /// <param name="parentKreuzung">KreuzungsID</param>
        /// <param name="neighborKreuzung">KreuzungsID</param>
        public void addFahrbahn(string sid, string parentKreuzung, string neighborKreuzung)
        {
            double lx, ly, l;
            Kreuzung p, n;
            Strasse LStrasse;

            // Nothing happens unless both junctions exist. The ID is listed under the start
            // junction before the duplicate check, so repeating an existing ID lists it again
            // while the dictionary keeps the first road.
            if (net.ContainsKey(parentKreuzung) && net.ContainsKey(neighborKreuzung))
            {
                LStrasse = new Strasse(sid, parentKreuzung, neighborKreuzung);
                net[parentKreuzung].strassenid.Add(sid);

                if (!strassen.ContainsKey(sid))
                {
                    strassen.Add(sid, LStrasse);
                    p = net[LStrasse.parentKreuzung];
                    n = net[LStrasse.neighborKreuzung];
                    lx = n.position.X - p.position.X;
                    ly = n.position.Y - p.position.Y;
                    l = Math.Sqrt(lx * lx + ly * ly);
                    if (l < 0) l = -l; // nur positive Werte
                    LStrasse.laenge = l;
                    // The screen angle (y down), as addFahrbahn(Strasse) stores it.
                    LStrasse.winkel = Math.Atan2(ly, lx);
                }
            }
        }

        public void addStrasse(Strasse s)
        {
            // A reverse direction is created only for more than one lane, so a single-lane road
            // stays one-way.
            addFahrbahn(s);
            if (s.fahrstreifen > 1)
            {
                // The clone keeps lane count, type and speed; its ends are swapped so addFahrbahn
                // computes the reversed length and an angle pointing the other way.
                Strasse st2 = s.Clone();
                st2.ID = "-" + s.ID;
                st2.parentKreuzung = s.neighborKreuzung;
                st2.neighborKreuzung = s.parentKreuzung;
                addFahrbahn(st2);
                // Must follow addFahrbahn, whose laenge setter gives st2 a fresh grid; afterwards
                // both directions write into the same grid object.
                st2.zellen = s.zellen;
            }
        }

        public void addFahrbahn(Strasse s)
        {
            double lx, ly, l;
            Kreuzung p, n;

            if (net.ContainsKey(s.parentKreuzung) && net.ContainsKey(s.neighborKreuzung))
            {
                // Same rules as the string overload, but the caller's object is stored, so its own
                // lane count sizes the grid built when laenge is set.
                net[s.parentKreuzung].strassenid.Add(s.ID);

                if (!strassen.ContainsKey(s.ID))
                {
                    strassen.Add(s.ID, s);
                    p = net[s.parentKreuzung];
                    n = net[s.neighborKreuzung];
                    lx = n.position.X - p.position.X;
                    ly = n.position.Y - p.position.Y;
                    l = Math.Sqrt(lx * lx + ly * ly);
                    if (l < 0) l = -l; // nur positive Werte
                    s.laenge = l;
                    // Atan2 returns an angle in (-π, π]; e.g. a road from (0,0) to (0,10) gets
                    // π/2.
                    s.winkel = Math.Atan2(ly, lx);
                }
            }
        }

        /// <summary>
        /// Von Kreuzung k1 nach k2 und umgekehrt
        /// </summary>
        /// <returns>Die StrassenID</returns>
        public string findStrasse(string k1, string k2)
        {
            // Matches only k1 as start and k2 as end, returning the first hit in dictionary order,
            // or an empty string.
            foreach (string sid in strassen.Keys)
            {
                Strasse s = strassen[sid];
                if (s.parentKreuzung == k1 && s.neighborKreuzung == k2)
                {
                    return sid;
                }
            }

            return "";
        }

        /// <summary>
        /// Both branches apply the same start-and-end test; unlike the two-argument overload this
        /// returns null when nothing matches.
        /// </summary>
        public string findStrasse(string k1, string k2, Route.rtype rtype)
        {
            foreach (string sid in strassen.Keys)
            {
                Strasse s = strassen[sid];

                if (rtype == Route.rtype.Static)
                {
                    if (s.parentKreuzung == k1 && s.neighborKreuzung == k2)
                    {
                        return sid;
                    }
                }
                else
                {
                    if (s.parentKreuzung == k1 && s.neighborKreuzung == k2)
                    {
                        return sid;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Überprüft, welche Strasse genommen werden soll
        /// </summary>
        /// <param name="f">Fahrzeug</param>
        public string neueStrasse_ermittlen(Fahrzeug f)
        {
            string s1 = null;
            string s2;
            Kreuzung k;
            // Defaults to Static, so a vehicle without a route takes the random branch; a route of
            // type Random is treated the same way.
            Route.rtype rt = Route.rtype.Static;

            // Prüfen wd Route im Fahrzeug bekannt ist und holen (falls bekannt)
            if (f.route != null && f.route != "")
                rt = routen[f.route].type;

            if (f.route != null && f.route != "" && rt != Route.rtype.Random)
            {
                // Der festen Route zur nächsten Kreuzung folgen
                s1 = routen[f.route].kreuzungen[f.route_index];
                // Needs route_index + 1 to lie inside the route's junction list, or the List
                // indexer throws; ziel_erreicht returns true exactly when it does not, so it
                // should be checked first. A missing road between the two junctions yields an
                // empty string.
                s2 = routen[f.route].kreuzungen[(f.route_index) + 1];
                s1 = findStrasse(s1, s2);
            }
            else
            {
                // Ohne feste Route eine zufällige Strasse
                // an der nächsten Kreuzung ermitteln
                s2 = strassen[f.strasse].neighborKreuzung;
                // The next junction is where the current road ends; n counts the roads starting
                // there.
                k = net[s2];
                int n = k.strassenid.Count;
                if (n > 0)
                {
                    // With more than two exits, draws repeat until the pick is neither the current
                    // road nor its reverse, comparing IDs with every '-' removed, so for current
                    // road -4 both 4 and -4 are rejected.
                    if (n > 2)
                    {
                        do
                        {
                            int nr = zufall.Next(0, n); // n ist exklusiv # 0 .. n-1
                            s1 = k.strassenid[nr];
                        }
                        while (s1.Replace("-", "") == f.strasse.Replace("-", ""));
                    }
                    else
                    {
                         // die kreuzung hat eine sackgasse "kurve"
                        int nr = zufall.Next(0, n); // n ist exklusiv # 0 .. n-1
                        s1 = k.strassenid[nr];
                        // If the pick equals the current road ID, its sign is flipped: 4 becomes
                        // -4 and -4 becomes 4. With one or two exits no draw is excluded, so
                        // turning back is possible.
                        if (s1 == f.strasse)
                            if (s1.Substring(0, 1) != "-")
                                s1 = "-" + s1;
                            else
                                s1 = s1.Substring(1, s1.Length - 1);
                    }
                }
                else
                    s1 = null;
            }

            // Null when the junction has no outgoing roads; an empty string when a fixed route has
            // no matching road.
            return s1;
        }

        public bool ziel_erreicht(Fahrzeug f)
        {
            Route r;
            Strasse s;
            int n;

            if (f.route != null && f.route != "")
            {
                r = routen[f.route];
                // A random route is finished once the current road ends at the route's end
                // junction.
                if (r.type == Route.rtype.Random)
                {
                    s = strassen[f.strasse];
                    if (s.neighborKreuzung == r.ende)
                        return true;
                    else
                        return false;
                }
                else
                {
                    n = routen[f.route].kreuzungen.Count;
                    // A fixed route is finished once route_index reaches the last junction: with 4
                    // junctions, index 3 gives true and index 2 false.
                    if (f.route_index < n - 1)
                        return false;
                    return true;
                }
            }
            else
                return false;
        }

        public void addRoute(Route r)
        {
            // Added only with a new ID and known start and end junctions; the junctions in between
            // are not checked.
            if (!routen.ContainsKey(r.ID) && net.ContainsKey(r.beginn) && net.ContainsKey(r.ende))
            {
                routen.Add(r.ID, r);
            }
        }

        public string findRoute(Strasse s, ref int rindex)
        {
            Route r;
            int i;

            foreach (string k in routen.Keys)
            {
                r = routen[k];
                i = 0;
                while(i<r.kreuzungen.Count-1)
                {
                    if (s.parentKreuzung == r.kreuzungen[i] && s.neighborKreuzung == r.kreuzungen[i + 1])
                    {
                        rindex = i+1;
                        return k;
                    }

                    // Both tests set rindex to the route index of the junction s leads to: for
                    // route A,B,C and road C to B, this reverse test matches at i = 1, giving
                    // rindex 1 for B.
                    if (s.neighborKreuzung == r.kreuzungen[i] && s.parentKreuzung == r.kreuzungen[i + 1])
                    {
                        rindex = i;
                        return k;
                    }

                    i++;
                }
            }

            // Without a match, rindex is left unchanged.
            return null;
        }

        public void addFahrzeug(Fahrzeug f)
        {
            Kreuzung k;
            Strasse s;
            Route r;
            string sid;

            if (!fahrzeuge.ContainsKey(f.ID))
            {
                // A vehicle without a road is placed on the first road of its route, so f.route
                // must name a known route or the lookup throws.
                if (f.strasse == null)
                {
                    r = routen[f.route];
                    // A static route starts with the road from beginn to its first listed
                    // junction; any other type needs a road running straight from beginn to ende.
                    if (r.type == Route.rtype.Static)
                        sid = findStrasse(r.beginn, r.kreuzungen[0], r.type);
                    else
                        sid = findStrasse(r.beginn, r.ende, r.type);
                    if (!string.IsNullOrEmpty(sid))
                    {
                        k = net[r.beginn];

                        f.strasse = sid;
                        s = strassen[sid];
                        f.position = k.position;
                        f.fahrstreifen_setzen(s, 0);
                        // Written after fahrstreifen_setzen, so the cell uses the lane and cell
                        // the vehicle holds after that call.
                        s.zellen[f.fahrstreifen, f.zelle] = f.ID;

                    }
                    else
                        f.strasse = "-1";
                }
                else
                {
                    s = strassen[f.strasse];
                    // An X of exactly 0 counts as no position yet, so the start junction's
                    // position plus offsets is used.
                    if (f.position.X == 0f)
                    {
                        f.position = net[s.parentKreuzung].position;
                        // erz. Offset von der Mittellinie zum inner lane
                        if (s.winkel > Math.PI / 2 && s.winkel < Math.PI / 2 * 3 && f.fahrstreifen == 1)
                        {
                            // Angles from Atan2 lie in (-π, π], so this branch covers (π/2, π] and
                            // every other angle reaches the next test; both branches move only
                            // lane 1 sideways by half the road width.
                            f.position.Y -= (float)(settings.strassenbreite / 2 * Math.Cos(s.winkel));
                        }
                        else if (s.winkel <= Math.PI / 2 && f.fahrstreifen == 1)
                        {
                            f.position.Y -= (float)(settings.strassenbreite / 2 * Math.Cos(s.winkel));
                            f.position.X += (float)(settings.strassenbreite / 2 * Math.Sin(s.winkel));
                        }
                        // zellen ausrichtung
                        f.position.X += (float)(settings.zellengroesse.Width * f.zelle * Math.Cos(s.winkel));
                        // Moves along the road by zelle cell widths: with angle 0, cell 3 and
                        // width 10 this adds 30 to X and 0 to Y.
                        f.position.Y += (float)(settings.zellengroesse.Width * f.zelle * Math.Sin(s.winkel));
                    }
                    // Lane and cell are not range-checked here; an index outside the grid throws
                    // IndexOutOfRangeException.
                    s.zellen[f.fahrstreifen, f.zelle] = f.ID;
                }
                // The vehicle is registered even when no start road was found, in which case its
                // road is the string -1.
                fahrzeuge.Add(f.ID, f);
            }
        }

        public void addBaustelle(Baustelle b)
        {
            Strasse s;

            if (!baustellen.ContainsKey(b.ID) && strassen.ContainsKey(b.strasse))
            {
                s = strassen[b.strasse];
                // Cell indices run from 0 to zellen_anzahl - 1; with 20 cells, a zelle of 20 is
                // dropped without notice. The lane is not checked.
                if (s.zellen_anzahl-1<b.zelle)
                    return; // out off range

                // Positioned the same way as a vehicle in addFahrzeug.
                if (b.position.X == 0f)
                {
                    b.position = net[s.parentKreuzung].position;
                    // erz. Offset von der Mittellinie zum inner lane
                    if (s.winkel > Math.PI / 2 && s.winkel < Math.PI / 2 * 3 && b.fahrstreifen == 1)
                    {
                        b.position.Y -= (float)(settings.strassenbreite / 2 * Math.Cos(s.winkel));
                    }
                    else if (s.winkel <= Math.PI / 2 && b.fahrstreifen == 1)
                    {
                        b.position.Y -= (float)(settings.strassenbreite / 2 * Math.Cos(s.winkel));
                        b.position.X += (float)(settings.strassenbreite / 2 * Math.Sin(s.winkel));
                    }
                    // zellen ausrichtung
                    b.position.X += (float)(settings.zellengroesse.Width * b.zelle * Math.Cos(s.winkel));
                    b.position.Y += (float)(settings.zellengroesse.Width * b.zelle * Math.Sin(s.winkel));
                }
                baustellen.Add(b.ID, b);
                // Occupies its cell by ID until delBaustelle sets it back to null.
                s.zellen[b.fahrstreifen, b.zelle] = b.ID;
            }
        }

        public void addRegelung(Regelung a)
        {
            Strasse s;

            if (!regelungen.ContainsKey(a.ID) && strassen.ContainsKey(a.strasse))
            {
                s = strassen[a.strasse];
                if (a.position.X == 0f)
                {
                    // A signal sits at the road's end junction, moved half a road width to the
                    // side: at angle 0, X drops by half the width, and at angle π it rises by
                    // half.
                    a.position = net[s.neighborKreuzung].position;
                    // erz. Offset von der Mittellinie zum outer lane
                    if (s.winkel > Math.PI / 2 && s.winkel < Math.PI / 2 * 3)
                    {
                        a.position.X -= (float)(settings.strassenbreite / 2 * Math.Cos(s.winkel));
                        a.position.Y += (float)(settings.strassenbreite / 2 * Math.Sin(s.winkel));
                    }
                    else if (s.winkel <= Math.PI / 2)
                    {
                        a.position.Y -= (float)(settings.strassenbreite / 2 * Math.Sin(s.winkel));
                        a.position.X -= (float)(settings.strassenbreite / 2 * Math.Cos(s.winkel));
                    }
                }
                regelungen.Add(a.ID, a);
                // freieFahrt reads this reference, so a second signal on the same road replaces
                // the first there, while both stay in regelungen.
                s.ampel = a;
            }
        }



        public void delBaustelle(string bid)
        {
            // Unknown IDs throw KeyNotFoundException; the occupied cell is cleared before the
            // entry is removed.
            Baustelle b = baustellen[bid];
            Strasse s = strassen[b.strasse];
            s.zellen[b.fahrstreifen, b.zelle] = null;
            baustellen.Remove(bid);
        }

        public void delRegelung(string rid)
        {
            // Clearing the road's ampel makes freieFahrt report free passage again.
            Regelung r = regelungen[rid];
            Strasse s = strassen[r.strasse];
            s.ampel = null;
            regelungen.Remove(rid);
        }

        public void delFahrzeug(string fid)
        {
            Fahrzeug f = fahrzeuge[fid];
            // The vehicle's road must still exist, because its cell is cleared through it.
            Strasse s = strassen[f.strasse];
            s.zellen[f.fahrstreifen, f.zelle] = null;
            fahrzeuge.Remove(fid);
        }

        public bool delKreuzung(string kid)
        {
            // Only roads starting here are listed in strassenid, so a junction can be removed
            // while roads still end at it.
            if (net.ContainsKey(kid))
                if (net[kid].strassenid.Count == 0)
                {
                    net.Remove(kid);
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Löscht eine Strasse
        /// </summary>
        /// <param name="sid"></param>
        /// <returns>True, wenn erfolgreich gelöscht wurde</returns>
        public bool delStrasse(string sid)
        {
            List<string> delLst = new List<string>();
            bool rs;

            // Either direction's ID deletes both: a leading '-' is stripped, so -7 becomes 7, and
            // -7 is rebuilt below.
            if (sid.Substring(0, 1) == "-")
                sid = sid.Substring(1, sid.Length - 1); // wieder ohne minus

            #region hin unsichtbare Fahrzeuge finden + löschen;
            rs = false;
            // IDs are collected first and deleted afterwards, because removing from fahrzeuge
            // while enumerating its Keys throws InvalidOperationException.
            foreach (string fid in fahrzeuge.Keys)
            {
                Fahrzeug f = fahrzeuge[fid];
                if (f.strasse == sid)
                    delLst.Add(fid);
            }
            foreach (string fid in delLst)
            {
                delFahrzeug(fid);
            }
            delLst.Clear();
            #endregion

            #region Kreuzung anpassen
            if (strassen.ContainsKey(sid))
            {
                // The road is unlisted from its start junction before it leaves the dictionary,
                // since that lookup needs it.
                net[strassen[sid].parentKreuzung].strassenid.Remove(sid);
                strassen.Remove(sid);
                rs = true;
            }
            #endregion

            #region zurück unsichtbare Fahrzeugen
            sid = "-" + sid;
            foreach (string fid in fahrzeuge.Keys)
            {
                Fahrzeug f = fahrzeuge[fid];
                if (f.strasse == sid)
                    delLst.Add(fid);
            }
            foreach (string fid in delLst)
            {
                delFahrzeug(fid);
            }
            delLst.Clear();
            #endregion

            #region Kreuzung anpassen (entferne hier die Strasse)
            // Single-lane roads have no reverse direction.
            if (strassen.ContainsKey(sid))
            {
                net[strassen[sid].parentKreuzung].strassenid.Remove(sid);
                strassen.Remove(sid);
                rs = true;
            }
            #endregion

            // True if either direction was removed; vehicles on them are deleted either way.
            return rs;
        }
    }
}
