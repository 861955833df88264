using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace GPSLog.WinClass
{
    /// <summary>
    /// Applies a form's own localized resources for a language to the form, its controls and its
    /// tool strip items.
    /// </summary>
    public class ChangLanguage
    {
        /// <summary>
        /// A form with no resources of its own keeps its designer texts.
        /// </summary>
        public static void SetLang(string language, Form form, Type formType)
        {
            CultureInfo culture = new CultureInfo(language);
            ComponentResourceManager resources = new ComponentResourceManager(formType);
            try
            {
                resources.ApplyResources(form, "$this", culture);
            }
            catch (MissingManifestResourceException)
            {
                return;
            }
            applyControls(resources, form.Controls, culture);
        }

        private static void applyControls(ComponentResourceManager resources, Control.ControlCollection controls, CultureInfo culture)
        {
            foreach (Control control in controls)
            {
                resources.ApplyResources(control, control.Name, culture);
                if (control is ToolStrip)
                    applyItems(resources, ((ToolStrip)control).Items, culture);
                applyControls(resources, control.Controls, culture);
            }
        }

        private static void applyItems(ComponentResourceManager resources, ToolStripItemCollection items, CultureInfo culture)
        {
            foreach (ToolStripItem item in items)
            {
                resources.ApplyResources(item, item.Name, culture);
                if (item is ToolStripDropDownItem)
                    applyItems(resources, ((ToolStripDropDownItem)item).DropDownItems, culture);
            }
        }
    }
}
