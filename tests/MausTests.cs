/*
 * Calls the form's click and wheel handlers directly, with no sender, on a three-junction net
 * loaded at zoom 2 with verschiebung still (0, 0).
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace EasyFlow.Tests
{
    public class MausTests : EasyFlowTest
    {
        public MausTests()
        {
            // Set before loading, so netzpunkt halves each click: klick(232, 40) becomes net point
            // (116, 20).
            settings.zoomfaktor = 2;
            laden("Kreuzung;K1;20;20", "Kreuzung;K2;120;20", "Kreuzung;K3;220;20",
                  "Strasse;S1;K1;K2;2", "Strasse;S2;K2;K3;2", "Route;R1;Static;K1;K3;K2;K3",
                  "Regelung;A1;S1;manuell", "Regelung;A2;S2;automatisch");
        }

        private void klick(int x, int y)
        {
            form.simPanel_MouseClick(null, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        [Fact]
        public void Klick_schaltet_manuelle_Ampel_und_laesst_Fahrzeug_liegen()
        {
            Regelung manuell = netz.regelungen["A1"], automatisch = netz.regelungen["A2"];
            Fahrzeug f = einsetzen("R1");

            // The lights stand half a street width before K2 and K3, at zoom 2.
            klick(232, 40);
            Assert.Equal(Regelung.astate.green, manuell.zustand);
            klick(232, 40);
            Assert.Equal(Regelung.astate.red, manuell.zustand);
            // A2 is automatisch, and a click switches only manuell lights.
            klick(432, 40);
            Assert.Equal(Regelung.astate.red, automatisch.zustand);
            // Net point (150, 100) lies near no light and no vehicle, so nothing changes.
            klick(300, 200);
            Assert.True(f.betriebsbereit);

            // Net point (20, 20) is K1, where the vehicle entered R1; broken down, it stays in
            // cell 0 through the next step.
            klick(40, 40);
            Assert.False(f.betriebsbereit);
            Assert.True(f.defektdauer > 0);
            schritte(1);
            Assert.Equal(0, f.zelle);
        }

        [Fact]
        public void Mausrad_zoomt_um_den_Punkt_unter_der_Maus()
        {
            // At zoom 2 the mouse at (100, 60) is net point (50, 30); at zoom 3 that gives 100 -
            // 150 and 60 - 90.
            form.simPanel_MouseWheel(null, new MouseEventArgs(MouseButtons.None, 0, 100, 60, 120));
            Assert.Equal(3, settings.zoomfaktor);
            Assert.Equal(new PointF(-50, -30), form.verschiebung);

            // Zoom falls to 2 with verschiebung (0, 0), then to 1 with (50, 30); Math.Max holds
            // the third turn at 1, so the shift stays.
            for (int i = 0; i < 3; i++)
                form.simPanel_MouseWheel(null, new MouseEventArgs(MouseButtons.None, 0, 100, 60, -120));
            Assert.Equal(1, settings.zoomfaktor);
            Assert.Equal(new PointF(50, 30), form.verschiebung);
        }
    }
}
