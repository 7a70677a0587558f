namespace EasyFlow.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;

    /// <summary>
    ///Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde mit dem StronglyTypedResourceBuilder automatisch generiert.
    // Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Führen Sie "ResGen -class Resources.resx" aus, um die Ausgabedatei zu ändern.
    // Zum Hinzufügen bzw. Entfernen eines Elements bearbeiten Sie die ResX-Datei
    // (in Visual Studio auf das Projekt doppelklicken, um den ResX-Editor zu öffnen),
    // und führen anschließend ResGen erneut aus.
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode, CompilerGenerated]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        ///    Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new global::System.Resources.ResourceManager("EasyFlow.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///    Setzt für alle Ressourcensuchvorgänge, die diese stark typisierte Ressourcenklasse verwenden,
        ///    die CurrentUICulture-Eigenschaft des aktuellen Threads außer Kraft.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        internal static Bitmap Button_Forward_icon
        {
            get
            {
                object obj = ResourceManager.GetObject("Button-Forward-icon", resourceCulture);
                return ((Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource des Typs System.Drawing.Bitmap.
        /// </summary>
        internal static Bitmap Button_Forward_icon1
        {
            get
            {
                object obj = ResourceManager.GetObject("Button-Forward-icon1", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
    }
}
