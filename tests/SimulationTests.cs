/*
 * Loads small nets through laden, places vehicles with einsetzen and runs schritt a given number
 * of times, checking street, lane and cell of vehicles, the state of the lights and the traffic
 * that neuer_verkehr adds. The base class sets verkehrsstaerke to 0, so only the two tests that
 * raise it get random traffic.
 */
using System.Linq;
using Xunit;

namespace EasyFlow.Tests
{
    public class SimulationTests : EasyFlowTest
    {
        [Fact]
        public void Fahrzeug_folgt_fester_Route_und_verlaesst_sie_am_Ende()
        {
            laden("Kreuzung;K1;10;0", "Kreuzung;K2;110;0", "Kreuzung;K3;110;100",
                  "Strasse;S1;K1;K2;2", "Strasse;S2;K2;K3;2",
                  "Route;R1;Static;K1;K3;K2;K3");
            Fahrzeug f = einsetzen("R1");

            // It reaches the start of S2 after ten steps and its last cell after nine more.
            schritte(10);
            Assert.Equal("S2", f.strasse);
            Assert.Equal(0, f.zelle);
            schritte(9);
            Assert.Equal(9, f.zelle);
            schritte(1);
            // At the end of the route fahren finds ziel_erreicht and deletes the vehicle, and its
            // last cell is expected empty.
            Assert.Empty(netz.fahrzeuge);
            Assert.Null(netz.strassen["S2"].zellen[0, 9]);
        }

        [Fact]
        public void Automatische_Ampel_laeuft_ihren_Zyklus_und_haelt_bei_Rot()
        {
            laden("Kreuzung;K1;10;0", "Kreuzung;K2;60;0", "Kreuzung;K3;110;0",
                  "Strasse;S1;K1;K2;2", "Strasse;S2;K2;K3;2",
                  "Route;R1;Static;K1;K3;K2;K3",
                  "Regelung;A1;S1;automatisch");
            Regelung a = netz.regelungen["A1"];
            // With count 0 and red, regeln switches once the step count reaches the duration: five
            // red steps, orange on the sixth, then green 7 and 8, yellow 9 and red again 10, as
            // asserted below.
            a.time_red = 6; a.time_redyellow = 1; a.time_green = 2; a.time_yellow = 1;
            Fahrzeug f = einsetzen("R1");

            string zustaende = "", strassen = "";
            for (int i = 0; i < 10; i++)
            {
                form.schritt();
                // The first letter of each astate name gives r, o, g or y.
                zustaende += a.zustand.ToString()[0];
                strassen += f.strasse.Substring(1);
            }

            Assert.Equal("rrrrroggyr", zustaende);
            // At the end of S1 after 4 steps, it waits through red and orange and leaves on green.
            Assert.Equal("1111112222", strassen);
        }

        [Fact]
        public void Ungeregelt_ist_gruen_manuell_bleibt_prioritaet_wer_zuerst_kommt()
        {
            // K2 joins a street from the west and one from the north into one to the east.
            laden("Kreuzung;K1;10;50", "Kreuzung;K2;60;50", "Kreuzung;K3;60;0", "Kreuzung;K4;110;50",
                  "Strasse;S1;K1;K2;2", "Strasse;S2;K3;K2;2", "Strasse;S3;K2;K4;2",
                  "Route;R1;Static;K1;K4;K2;K4", "Route;R2;Static;K3;K4;K2;K4",
                  "Regelung;A1;S1;prioritaet", "Regelung;A2;S2;prioritaet",
                  "Regelung;A3;S3;ungeregelt", "Regelung;A4;-S3;manuell");
            Fahrzeug west = einsetzen("R1");
            Fahrzeug nord = einsetzen("R2");

            // A3 is ungeregelt and so green from the first step; A1 is still red.
            schritte(4);
            Assert.Equal(Regelung.astate.red, netz.regelungen["A1"].zustand);
            Assert.Equal(Regelung.astate.green, netz.regelungen["A3"].zustand);

            // With A1 green, A2 stays red because a priority light into K2 is already green, so
            // west crosses and north waits on S2.
            schritte(1);
            Assert.Equal(Regelung.astate.green, netz.regelungen["A1"].zustand);
            Assert.Equal(Regelung.astate.red, netz.regelungen["A2"].zustand);
            Assert.Equal("S3", west.strasse);
            Assert.Equal("S2", nord.strasse);

            // West has left S1, so A1 turns red for lack of a vehicle at its end, and A2 turns
            // green and lets north cross in the same step.
            schritte(1);
            Assert.Equal(Regelung.astate.red, netz.regelungen["A1"].zustand);
            Assert.Equal(Regelung.astate.green, netz.regelungen["A2"].zustand);
            Assert.Equal("S3", nord.strasse);
            // regeln has no case for manuell, so A4 keeps its state.
            Assert.Equal(Regelung.astate.red, netz.regelungen["A4"].zustand);
        }

        [Fact]
        public void Fahrzeug_ueberholt_die_Baustelle_und_ordnet_sich_wieder_ein()
        {
            laden("Kreuzung;K1;10;0", "Kreuzung;K2;110;0", "Strasse;S1;K1;K2;2",
                  "Route;R1;Static;K1;K2;K2", "Baustelle;B1;S1;4;0");
            Fahrzeug f = einsetzen("R1");

            // Blocked by B1 in lane 0, it moves to the overtaking lane and passes beside the
            // roadwork at cell 4.
            schritte(4);
            Assert.Equal(1, f.fahrstreifen);
            Assert.Equal(4, f.zelle);
            // einordnen_moeglich lets it back into lane 0 two cells on, while B1 keeps its cell.
            schritte(2);
            Assert.Equal(0, f.fahrstreifen);
            Assert.Equal(6, f.zelle);
            Assert.Equal("B1", netz.strassen["S1"].zellen[0, 4]);

            // Westwards the normal lane is lane 1; roadwork further on the overtaking lane does not stop the return.
            laden("Kreuzung;K1;10;0", "Kreuzung;K2;110;0", "Strasse;S1;K1;K2;2",
                  "Route;R1;Static;K2;K1;K1", "Baustelle;B1;-S1;5;1", "Baustelle;B2;-S1;2;0");
            // laden builds a fresh Strassennetz, so the first vehicle is no longer in it.
            f = einsetzen("R1");

            schritte(6);
            Assert.Equal(1, f.fahrstreifen);
            Assert.Equal(3, f.zelle);
        }

        [Fact]
        public void Fahrzeug_kehrt_vor_der_Baustelle_um_wenn_die_Ueberholspur_belegt_ist()
        {
            laden("Kreuzung;K1;10;0", "Kreuzung;K2;110;0", "Strasse;S1;K1;K2;2",
                  "Route;R1;Static;K1;K2;K2", "Baustelle;B1;S1;4;0", "Baustelle;B2;S1;4;1");
            Fahrzeug f = einsetzen("R1");

            // Both lanes are blocked at cell 4, so fahren takes the last branch: vorne is a
            // Baustelle key and umkehren turns the vehicle, which then has no route.
            schritte(4);
            Assert.Equal("-S1", f.strasse);
            Assert.Null(f.route);
            // The shared cell array shows the turned vehicle at lane 1, cell 3; one step later it
            // stands at cell 2.
            Assert.Equal(f.ID, netz.strassen["S1"].zellen[1, 3]);
            schritte(1);
            Assert.Equal(2, f.zelle);
        }

        [Fact]
        public void Fahrzeug_wendet_in_der_Sackgasse_auch_von_der_Ueberholspur()
        {
            laden("Kreuzung;K1;10;0", "Kreuzung;K2;110;0", "Kreuzung;K3;10;100", "Strasse;S1;K1;K2;2",
                  "Route;R1;Random;K1;K3;K2", "Baustelle;B1;S1;8;0");
            Fahrzeug f = einsetzen("R1");

            // B1 pushes it onto lane 1, where it reaches the last cell at K2, which has only S1.
            schritte(9);
            Assert.Equal(1, f.fahrstreifen);
            Assert.Equal(9, f.zelle);
            // kreuzungsausfahrt_frei returns the vehicle's own ID here, which fahren accepts, so
            // it turns onto -S1.
            schritte(2);
            Assert.Equal("-S1", f.strasse);
            Assert.Equal(8, f.zelle);
        }

        [Fact]
        public void Im_fliessenden_Verkehr_ueberholt_keiner()
        {
            // Vehicles leave at K2, and the dictionary reuses their places for new ones.
            laden("Kreuzung;K1;10;0", "Kreuzung;K2;60;0", "Strasse;S1;K1;K2;2", "Route;R1;Static;K1;K2;K2");
            // One try per step keeps a steady stream; schritt moves the oldest vehicle first, so
            // each front vehicle clears its cell before the one behind checks it and never
            // triggers an overtaking lane change.
            settings.verkehrsstaerke = 1;

            for (int i = 0; i < 20; i++)
            {
                form.schritt();
                Assert.All(netz.fahrzeuge.Values, f => Assert.Equal(0, f.fahrstreifen));
            }
        }

        [Fact]
        public void Fahrzeug_laesst_dem_von_rechts_kommenden_die_Vorfahrt()
        {
            // A crossing without a light; the one from the north has the one from the west on its right.
            // A one-way street also leaves it; no one comes from there.
            laden("Kreuzung;K0;60;60", "Kreuzung;KW;10;60", "Kreuzung;KN;60;10", "Kreuzung;KE;110;60", "Kreuzung;KS;60;110", "Kreuzung;KO;110;10",
                  "Strasse;SW;KW;K0;2", "Strasse;SN;KN;K0;2", "Strasse;SE;K0;KE;2", "Strasse;SS;K0;KS;2", "Strasse;SO;K0;KO;1",
                  "Route;RN;Static;KN;KS;K0;KS", "Route;RW;Static;KW;KE;K0;KE");
            Fahrzeug nord = einsetzen("RN");
            Fahrzeug west = einsetzen("RW");

            // After five steps west has crossed onto SE while north, with west on its right, has
            // waited on SN.
            schritte(5);
            Assert.Equal("SN", nord.strasse);
            Assert.Equal("SE", west.strasse);
            schritte(1);
            Assert.Equal("SS", nord.strasse);
        }

        [Fact]
        public void Liegengebliebenes_Fahrzeug_steht_seine_Defektzeit_und_faehrt_weiter()
        {
            laden("Kreuzung;K1;10;0", "Kreuzung;K2;110;0", "Strasse;S1;K1;K2;2", "Route;R1;Static;K1;K2;K2");
            Fahrzeug f = einsetzen("R1");
            f.betriebsbereit = false;
            f.defektdauer = 3;

            // bewegen counts the three steps of breakdown down; after the fourth step the vehicle
            // is ready but still in cell 0.
            schritte(4);
            Assert.Equal(0, f.zelle);
            Assert.True(f.betriebsbereit);
            schritte(1);
            Assert.Equal(1, f.zelle);
        }

        [Fact]
        public void Neuer_Verkehr_belegt_die_Einfahrt_einmal_und_nimmt_die_Farbe_des_Typs()
        {
            laden("Kreuzung;K1;10;0", "Kreuzung;K2;110;0", "Strasse;S1;K1;K2;2", "Route;R1;Static;K1;K2;K2");
            // Five tries per step, but once the first one takes the entry cell, every other try is
            // dropped.
            settings.verkehrsstaerke = 5;
            // Any draw from 0 to 99 is at least 0 and below 100, so each vehicle is an LKW.
            settings.pkw_anteil = 0;
            settings.lkw_anteil = 100;
            settings.bus_anteil = 0;

            schritte(1);
            Fahrzeug lkw = netz.fahrzeuge.Values.Single();
            Assert.Equal(Fahrzeug.ftype.LKW, lkw.type);
            Assert.Same(settings.farbe_lkw, lkw.farbe);

            // With pkw and lkw both 0, every draw reaches the Bus branch.
            settings.lkw_anteil = 0;
            settings.bus_anteil = 100;
            schritte(1);
            Fahrzeug bus = netz.fahrzeuge.Values.Single(f => f != lkw);
            Assert.Equal(Fahrzeug.ftype.Bus, bus.type);
            Assert.Same(settings.farbe_bus, bus.farbe);
            // The new traffic comes before the vehicles move, so the LKW is at cell 1 when the bus
            // enters; the step then moves both by one.
            Assert.Equal(new[] { 1, 2 }, new[] { bus.zelle, lkw.zelle });
        }
    }
}
