using System;
using System.Drawing;
using System.IO;
using EasyFlow;
using Xunit;

// The model and the form keep their state in statics (settings, automatic IDs).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EasyFlow.Tests
{
    /// <summary>
    /// Basis der Tests: ein Hauptfenster ohne neuen Verkehr, die Einstellungen danach wieder wie vorher.
    /// </summary>
    public abstract class EasyFlowTest : IDisposable
    {
        protected readonly frmEasyFlow form = new frmEasyFlow();
        private readonly int verkehrsstaerke = settings.verkehrsstaerke, pkw = settings.pkw_anteil, lkw = settings.lkw_anteil, bus = settings.bus_anteil, zoom = settings.zoomfaktor;
        private readonly Point offset = settings.position_offset;

        protected EasyFlowTest()
        {
            settings.verkehrsstaerke = 0;
        }

        protected Strassennetz netz => form.netz;

        /// <summary>
        /// Liest die Zeilen als Netzdatei mit dem Code des Hauptfensters ein.
        /// </summary>
        protected void laden(params string[] zeilen)
        {
            string datei = Path.GetTempFileName();
            File.WriteAllLines(datei, zeilen);
            form.einlesen(datei);
            File.Delete(datei);
        }

        /// <summary>
        /// Setzt ein Fahrzeug auf eine Route, wie es der neue Verkehr tut.
        /// </summary>
        protected Fahrzeug einsetzen(string route)
        {
            Fahrzeug f = new Fahrzeug();
            f.route = route;
            f.restart(netz);
            netz.addFahrzeug(f);
            return f;
        }

        protected void schritte(int anzahl)
        {
            for (int i = 0; i < anzahl; i++)
                form.schritt();
        }

        public void Dispose()
        {
            settings.verkehrsstaerke = verkehrsstaerke;
            settings.pkw_anteil = pkw;
            settings.lkw_anteil = lkw;
            settings.bus_anteil = bus;
            settings.zoomfaktor = zoom;
            settings.position_offset = offset;
            form.Dispose();
        }
    }
}
