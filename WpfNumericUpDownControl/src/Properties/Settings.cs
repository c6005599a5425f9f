/*
 * Hand-written half of Settings, adding only an empty public constructor.
 */
namespace WpfNumericUpDownControl.Properties {
    internal sealed partial class Settings {
        public Settings() {
        }
    }
}
