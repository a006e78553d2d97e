/*
 * Declares tonemapping and quality options; Disabled and Mobile are the zero defaults.
 */
namespace AmplifyColor
{
	public enum Tonemapping
	{
		Disabled,
		Photographic,
		FilmicHable,
		FilmicACES
	}

	public enum Quality
	{
		Mobile,
		Standard
	}
}
