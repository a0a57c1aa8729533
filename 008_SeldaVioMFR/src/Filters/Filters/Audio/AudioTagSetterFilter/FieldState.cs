/*
 * Three states for a tag field: disabled, enabled, or enabled only when empty.
 */
namespace SeldaVio.MFR.Filters.Filters.Audio.AudioTagSetterFilter {
	public enum FieldState {
		Disabled,
		Enabled,
        EnabledIfEmpty
	}
}
