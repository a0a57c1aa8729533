namespace SeldaVio.MFR.Format
{
	/// <summary>
	/// Two states of formatting setup.
	/// </summary>
	internal enum Stages
	{
		NotInitialized,
		Initialized
	}

	internal delegate void IterationOccurredEventHandler(object Item);

	/// <summary>
	/// Implemented by editors of formatting parameters.
	/// </summary>
	public interface IFormattingParameterEditor
	{
		void SyncUI(); // sync UI from static values
	}
}
