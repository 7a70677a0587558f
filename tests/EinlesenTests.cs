/*
 * Writes a small net file through the form's einlesen and checks that each kind of line lands in
 * the Strassennetz, with the comment line and the blank line skipped.
 */
using System.Drawing;
using Xunit;

namespace EasyFlow.Tests
{
    public class EinlesenTests : EasyFlowTest
    {
        [Fact]
        public void Netzdatei_landet_im_Strassennetz()
        {
            // einlesen adds this offset to every junction, so K2 given as 100;0 ends up at (105,
            // 5).
            settings.position_offset = new Point(5, 5);
            laden("# Kommentar",
                  "Kreuzung;K1;0;0",
                  "Kreuzung;K2;100;0",
                  "",
                  "Kreuzung;K3;100;100",
                  "Strasse;S1;K1;K2;2",
                  "Strasse;S2;K2;K3;2",
                  "Route;R1;Static;K1;K3;K2;K3",
                  "Regelung;A1;S1;automatisch",
                  "Baustelle;B1;S2;3;0");

            Assert.Equal(new Point(105, 5), netz.net["K2"].position);
            // Each street is also expected under its ID with a leading minus, running back to K1
            // and sharing one cell array.
            Assert.Equal("K1", netz.strassen["-S1"].neighborKreuzung);
            Assert.Same(netz.strassen["S1"].zellen, netz.strassen["-S1"].zellen);
            Assert.Equal(new[] { "K2", "K3" }, netz.routen["R1"].kreuzungen);
            Assert.Equal(Regelung.atype.automatisch, netz.strassen["S1"].ampel.type);
            Assert.Equal("B1", netz.strassen["S2"].zellen[0, 3]);
        }
    }
}
