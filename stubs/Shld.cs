// Stand-in for the program's protection layer (Shld), which is not part of this source.
// It accepts no key and unlocks nothing: Init only returns.
namespace SeldaVio.MFR
{
	public static class Shld
	{
		public static void Init()
		{
		}
	}
}
