/*
 * Declares a MAUI content page that nests a private, sealed helper class.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace LordaNo.Pages;

public partial class DashBoardView : ContentPage
{
	private sealed partial class Helper
	{
		/// <summary>
		/// Takes no arguments, and its body runs no statements.
		/// </summary>
		public Helper()
		{
		}
	}
}
