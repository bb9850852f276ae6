/*
 * Patches the cricket-catching UI through Harmony, but only while the "ShowCricketInfo" setting is
 * on. Once places are initialized, each catch place gets a centered text label, added a single
 * time. On each sing update, the label shows the cricket's parts, color, level, pitch, volume and
 * remaining count, tinted by its level.
 */
using FrameWork.ModSystem;
using HarmonyLib;
using TaiwuModdingLib.Core.Plugin;
using TMPro;
using UnityEngine;

namespace CricketDetector;

[PluginConfig("CricketDetector_Frontend", "Taldanix", "0.0.1")]
public class CricketDetector : TaiwuRemakeHarmonyPlugin
{
	public static bool IsEnabled = false;

	public override void Initialize()
	{
	}

	//启动或关闭MOD
	public override void OnModSettingUpdate()
	{
		// GetSetting writes into IsEnabled by ref; patches apply only when the read succeeds and
		// the value is true, otherwise all are removed.
		if (ModManager.GetSetting(ModIdStr, "ShowCricketInfo", ref IsEnabled) && IsEnabled)
		{
			HarmonyInstance.PatchAll();
		}
		else
		{
			HarmonyInstance.UnpatchSelf();
		}
		Debug.Log("Is CricketInfo Enabled: " + IsEnabled);
	}

	//关闭MOD
	public override void Dispose()
	{
		if (IsEnabled)
		{
			HarmonyInstance.UnpatchSelf();
		}
	}
}

[HarmonyPatch(typeof(UI_CatchCricket), "InitCatchPlace")]
internal class InitCatchPlace_Patch
{
	/// <summary>
	/// The four-underscore parameter makes Harmony pass the patched instance's private
	/// _catchPlaceList field.
	/// </summary>
	public static void Postfix(UI_CatchCricket.CricketPlaceInfo[] ____catchPlaceList)
	{
		int i = 0;
		while (i < ____catchPlaceList.Length)
		{
			UI_CatchCricket.CricketPlaceInfo info = ____catchPlaceList[i];
			// The name check stops repeated initialization from stacking a second label on one
			// place.
			if (!info.PlaceRefers.Names.Contains("CricketSingInfo"))
			{
				TextMeshProUGUI text = GameObjectCreationUtils.UGUICreateTMPText(info.PlaceRefers.transform, "CricketSingInfo", 0, 0, 120, 150, 14);
				text.alignment = TextAlignmentOptions.Center;
				info.PlaceRefers.Names.Add("CricketSingInfo");
				// Names and Objects are appended together so CGet can later find the label by its
				// name.
				info.PlaceRefers.Objects.Add(text);
			}
			i++;
		}
	}
}

[HarmonyPatch(typeof(UI_CatchCricket), "UpdateCricketSing")]
internal class UpdateCricketSing_Patch
{
	public static void Postfix(UI_CatchCricket.CricketPlaceInfo place)
	{
		TextMeshProUGUI text = place.PlaceRefers.CGet<TextMeshProUGUI>("CricketSingInfo");

		// CricketLevel indexes GradeColors directly, so it must lie within that array.
		text.color = Colors.Instance.GradeColors[place.CricketLevel];

		text.text = "部位: "
				  + string.Join(", ", Config.CricketParts.Instance[place.CricketPartsId].Name)
				  + "\n颜色: "
				  + string.Join(", ", Config.CricketParts.Instance[place.CricketColorId].Name)
				  + "\n等级: "
				  + place.CricketLevel
				  + "\n音高: "
				  + place.SingPitch
				  + "\n音量: "
				  + place.SingLevel
				  + "\n剩余次数: "
				  + place.SingCount;
	}
}
