/*
 * Exercises the road network through xunit facts covering crossings, streets, routes, vehicles,
 * construction sites and traffic lights, and deletion. The first fact builds its own Strassennetz.
 * The others start from the gerade layout, loaded through the base class's laden helper. They then
 * act on the inherited netz and check its dictionaries and the cell grids of its streets.
 */
using System;
using System.Drawing;
using Xunit;

namespace EasyFlow.Tests
{
    public class StrassennetzTests : EasyFlowTest
    {
        /// <summary>
        /// Lays out K1 to K2 as 100 units east and K2 to K3 as 100 units south, with streets S1 and
        /// S2 along them. Two routes run from K1 over K2: R1 is Static and R2 is Random.
        /// </summary>
        private void gerade()
        {
            laden("Kreuzung;K1;10;10", "Kreuzung;K2;110;10", "Kreuzung;K3;110;110",
                  "Strasse;S1;K1;K2;2", "Strasse;S2;K2;K3;1",
                  "Route;R1;Static;K1;K2;K2", "Route;R2;Random;K1;K2;K2");
        }

        [Fact]
        public void Netz_aus_Kreuzungen_und_Strassen_aufbauen()
        {
            Strassennetz n = new Strassennetz();
            Kreuzung k1 = new Kreuzung("K1");
            n.addKreuzung(k1);
            // A second crossing named K1 does not replace the first instance. A lane toward the
            // unknown K9 is not stored at all.
            n.addKreuzung(new Kreuzung("K1"));
            n.addKreuzung("K2");
            n.net["K2"].position = new Point(30, 40);
            n.addStrasse("S1", "K1", "K2");
            n.addFahrbahn("S9", "K1", "K9");

            Assert.Same(k1, n.net["K1"]);
            Assert.False(n.strassen.ContainsKey("S9"));
            // The expected 50 matches K1 at the origin: sqrt(30² + 40²) = 50.
            Assert.Equal(50, n.getStrassenlaenge("K1", "K2"));
            Assert.Equal(50, n.suche_NachbarKreuzung_laenge("K2", "K1"));
            Assert.Equal(0, n.suche_NachbarKreuzung_laenge("K1", "K9"));
            Assert.Equal("K2", n.getNachbarKreuzung("K1"));
            // The reverse direction of S1 is reported as -S1. An unknown pair gives an empty
            // string from the plain overload but null once a route type is passed.
            Assert.Equal("-S1", n.findStrasse("K2", "K1"));
            Assert.Equal("", n.findStrasse("K1", "K9"));
            Assert.Null(n.findStrasse("K1", "K9", Route.rtype.Static));

            // Both overloads give the screen angle, so a vehicle moves along the street.
            Fahrzeug f = new Fahrzeug();
            f.strasse = "S1";
            n.addFahrzeug(f);
            f.bewegen(n.strassen["S1"]);
            // One move puts the vehicle 10 units along the unit direction (0.6, 0.8), which gives
            // (6, 8), checked to three digits.
            Assert.Equal(6, f.position.X, 3);
            Assert.Equal(8, f.position.Y, 3);
            // -S1 runs from K2 back to K1, so its angle is Atan2(0 - 40, 0 - 30).
            Assert.Equal(Math.Atan2(-40, -30), n.strassen["-S1"].winkel);
        }

        [Fact]
        public void Routen_finden_und_ihr_Ziel_erkennen()
        {
            gerade();
            // R3 ends at the unknown K9 and is rejected. The second R1 does not replace the R1
            // loaded by gerade.
            Route unbekannt = new Route("R3");
            unbekannt.beginn = "K1";
            unbekannt.ende = "K9";
            netz.addRoute(unbekannt);
            Route doppelt = new Route("R1");
            netz.addRoute(doppelt);
            Assert.False(netz.routen.ContainsKey("R3"));
            Assert.NotSame(doppelt, netz.routen["R1"]);

            netz.routen["R1"].addAbschnitt("K3");
            int index = -1;
            // After R1 is extended to K3, S2 is its section at index 1.
            Assert.Equal("R1", netz.findRoute(netz.strassen["S2"], ref index));
            Assert.Equal(1, index);
            Assert.Null(netz.findRoute(netz.strassen["S1"], ref index));

            // At index 0 the Static vehicle has not arrived and goes on to S2. Moving it to the
            // last index counts as arrival.
            Fahrzeug fest = einsetzen("R1");
            Assert.False(netz.ziel_erreicht(fest));
            Assert.Equal("S2", netz.neueStrasse_ermittlen(fest));
            fest.route_index = 1;
            Assert.True(netz.ziel_erreicht(fest));

            Fahrzeug zufall = einsetzen("R2");
            Assert.True(netz.ziel_erreicht(zufall));
            // At the dead end K1 a random vehicle turns back.
            zufall.strasse = "-S1";
            Assert.False(netz.ziel_erreicht(zufall));
            Assert.Equal("S1", netz.neueStrasse_ermittlen(zufall));
            // Without a route the vehicle is not reported as arrived.
            zufall.route = null;
            Assert.False(netz.ziel_erreicht(zufall));
        }

        [Fact]
        public void Fahrzeuge_nach_Route_oder_Strasse_einsetzen_und_loeschen()
        {
            gerade();
            Fahrzeug route = new Fahrzeug();
            route.strasse = null;
            // Without a street, the vehicle is placed on S1 at lane 0, cell 0.
            netz.addFahrzeug(route);
            Fahrzeug strasse = new Fahrzeug();
            strasse.strasse = "-S1";
            strasse.fahrstreifen = 1;
            strasse.zelle = 9;
            netz.addFahrzeug(strasse);
            // Adding the same vehicle again leaves the count at two.
            netz.addFahrzeug(route);

            Assert.Equal(2, netz.fahrzeuge.Count);
            Assert.Equal("S1", route.strasse);
            Assert.Equal(route.ID, netz.strassen["S1"].zellen[0, 0]);
            Assert.Equal(strasse.ID, netz.strassen["S1"].zellen[1, 9]);
            // Cells are 10 units apart. On -S1, cell 9 lies at x = 110 - 9 * 10 = 20, and it shows
            // up in S1's grid at row 1.
            Assert.Equal(20, strasse.position.X, 3);

            strasse.route = "R1";
            strasse.route_index = 1;
            // restart puts the vehicle back at the start of R1: street S1, index 0, lane 0.
            strasse.restart(netz);
            Assert.Equal("S1", strasse.strasse);
            Assert.Equal(0, strasse.route_index);
            Assert.Equal(0, strasse.fahrstreifen);

            netz.delFahrzeug(route.ID);
            Assert.Null(netz.strassen["S1"].zellen[0, 0]);
            Assert.False(netz.fahrzeuge.ContainsKey(route.ID));
        }

        [Fact]
        public void Baustellen_setzen_und_loeschen()
        {
            gerade();
            Baustelle b = new Baustelle();
            b.strasse = "S1";
            b.zelle = 3;
            netz.addBaustelle(b);
            Baustelle ausserhalb = new Baustelle();
            ausserhalb.strasse = "S1";
            // S1 is 100 long, so cell 10 falls outside it and is rejected. Cell 3 lies at x = 10 +
            // 3 * 10 = 40.
            ausserhalb.zelle = 10;
            netz.addBaustelle(ausserhalb);
            Baustelle unbekannt = new Baustelle();
            unbekannt.strasse = "S9";
            netz.addBaustelle(unbekannt);

            Assert.Equal(new[] { b.ID }, netz.baustellen.Keys);
            Assert.Equal(b.ID, netz.strassen["S1"].zellen[0, 3]);
            Assert.Equal(new PointF(40, 10), b.position);

            netz.delBaustelle(b.ID);
            Assert.Null(netz.strassen["S1"].zellen[0, 3]);
            Assert.Empty(netz.baustellen);
        }

        [Fact]
        public void Ampeln_regeln_die_freie_Fahrt()
        {
            gerade();
            Regelung a = new Regelung("A1");
            a.strasse = "S1";
            netz.addRegelung(a);
            Strasse s = netz.strassen["S1"];

            Assert.Same(a, s.ampel);
            // The light sits at (106, 10), just before K2 at 110. It blocks S1 but not -S1.
            Assert.Equal(new PointF(106, 10), a.position);
            Assert.False(s.freieFahrt());
            Assert.True(netz.strassen["-S1"].freieFahrt());
            // The light switches from its blocking start to green, then from green to red. Yellow
            // also blocks, and switching from yellow goes to green.
            a.umschalten();
            Assert.True(s.freieFahrt());
            a.umschalten();
            Assert.Equal(Regelung.astate.red, a.zustand);
            a.zustand = Regelung.astate.yellow;
            Assert.False(s.freieFahrt());
            a.umschalten();
            Assert.Equal(Regelung.astate.green, a.zustand);

            netz.delRegelung("A1");
            Assert.Null(s.ampel);
            Assert.Empty(netz.regelungen);
        }

        [Fact]
        public void Strassen_und_Kreuzungen_loeschen()
        {
            gerade();
            Fahrzeug f = einsetzen("R1");

            // K2 cannot be deleted while streets still reach it. Deleting -S1 also takes S1,
            // because strassen is empty once S2 is gone. The vehicle on R1 goes with its street,
            // and K1 loses its street ids.
            Assert.False(netz.delKreuzung("K2"));
            Assert.True(netz.delStrasse("-S1"));
            Assert.True(netz.delStrasse("S2"));
            Assert.False(netz.delStrasse("S9"));

            Assert.Empty(netz.strassen);
            Assert.Empty(netz.fahrzeuge);
            Assert.Empty(netz.net["K1"].strassenid);
            Assert.True(netz.delKreuzung("K2"));
            Assert.False(netz.delKreuzung("K9"));
        }
    }
}
