using UnityEngine;
using I2.Loc;

namespace WitchThief
{
	// The gameplay tips shown on the death and game over screens.
	public static class GameToolTips
	{
		// Number of TOOLTIPS/ToolTip_XX terms.
		private static int toolTipCount = 45;
		
		public static string RequestToolTip()
		{
			int toolTipIndex = Random.Range(1, toolTipCount + 1);
			return ScriptLocalization.Get("TOOLTIPS/ToolTip_" + toolTipIndex.ToString("00"));
		}
	}
}
