namespace BriroZo.Wpf.Extensions;

public static class Hacks
{
	/// <summary>
	/// <para>Works around an implicit silly part of TextBox MinLines behavior, where if no text or min-1 lines of spacing
	/// were present on initial layout, the height would be reduced even though there should already be a row present
	/// without either a <c>GridSplitter</c> or user changing the size of other content. The text being set out of
	/// nothing is an important part of the troubles, so the text box is set up right away where it's created.</para>
	/// <para>Each qualifying <c>TextBox</c> involved only has to have this once, and it cannot be undone.</para>
	/// <para>Additionally, <c>DataContext</c> propagation seems to delay until after this runs, resulting in a
	/// <c>NullReferenceException</c> during this operation. Doing this in a <c>Loaded</c> handler does seem to help but
	/// not all the way and at this point it's dicey if that behavior is stable, so it's all the way back to
	/// <c>Post</c> where the text cycling completes in a later cycle and thus actually appears to resolve the problem.
	/// </para>
	/// <para>Doesn't really affect <c>Min</c>, <c>Auto</c>, or star sizing on additional rows.</para>
	/// </summary>
	/// <param name="textBox">The <c>TextBox</c> to work around this problem on.</param>
	public static void FixInitialMinLinesLayoutIssue(this TextBox textBox)
		=> Globals.Post(() =>
			{
				// The text is read inside the posted action, so whatever is set before the action
				// runs is what gets restored.
				string originalText = textBox.Text;
				// Any non-empty placeholder works; it gives the first layout a line of content.
				textBox.Text = "X";
				// Forces the measure with the placeholder to happen now, before the original text
				// comes back.
				textBox.UpdateLayout();
				textBox.Text = originalText;
			});
}
