using UnityEngine;

/// <summary>
/// End of a round: once LoadMemory sets EOGDisplay, shows the winner window and records the
/// finished round.
/// </summary>
public class EOGPopup : MonoBehaviour
{
	public static bool EOGDisplay;

	void Update()
	{
		if (EOGDisplay && !WinnerWindow.myWinner.active)
		{
			oblatra_statistics.SaveGameEndedData(true, true);
			WinnerWindow.myWinner.SetActiveRecursively(true);
		}
	}
}
