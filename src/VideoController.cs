/*
 * Shows Unity Ads rewarded videos and reports to a caller-supplied callback whether the video was
 * watched. Init records platform support and initializes the SDK unless the device is offline.
 * PlayVideo checks network, support, placement state and readiness in order. When a check fails,
 * it shows an OK dialog with Cancel as its callback and goes no further. Otherwise it shows a gray
 * mask and plays the ad. HandleShowResult maps Finished to true and Skipped to false, and on
 * Failed offers a yes/no retry through ShowVideo.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class VideoController : Singleton<VideoController> {
	private Action<bool> m_PlayVideoCallback;
	private bool m_IsSupport;
	private string m_GameId = string.Empty;

	protected override void Init()
	{
		m_IsSupport = Advertisement.isSupported;
		if(Utils.IsOffLine())
		{
			return;
		}

		Initialize();
	}

	private void Initialize()
	{
		if(m_IsSupport)
		{
			m_GameId = "YOUR_ADS_GAME_ID";
			if(string.IsNullOrEmpty(m_GameId))
			{
				return;
			}
			Advertisement.Initialize(m_GameId);
		}
	}

	public void PlayVideo(Action<bool> playVideoCallback)
	{
		// The callback is kept in a field so the retry path through GetError reports to the same
		// caller.
		m_PlayVideoCallback = playVideoCallback;
		if(Utils.IsOffLine())
		{
			Utils.ShowSimpleDialog(SimpleDialog.DialogType.Ok, Singleton<MessageManager>.I.GetMessage(Message.CHECK_NETWORK), Cancel, null);
			return;
		}

		if(!m_IsSupport)
		{
			Utils.ShowSimpleDialog(SimpleDialog.DialogType.Ok, Singleton<MessageManager>.I.GetMessage(Message.ADS_NOT_BE_SUPPORTED), Cancel, null);
			return;
		}

		if(Advertisement.GetPlacementState("rewardedVideo") == PlacementState.NotAvailable)
		{
			Utils.ShowSimpleDialog(SimpleDialog.DialogType.Ok, Singleton<MessageManager>.I.GetMessage(Message.ADS_INITIALIZE_FAILD), Cancel, null);
			return;
		}

		if(!Advertisement.IsReady("rewardedVideo"))
		{
			Utils.ShowSimpleDialog(SimpleDialog.DialogType.Ok, Singleton<MessageManager>.I.GetMessage(Message.NOW_LOADING), Cancel, null);
			return;
		}

		Singleton<SceneManager>.I.ShowMask(FadeManager.MASK_COLOR_TYPE.Gray);

		ShowVideo();
	}

	private void ShowVideo()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		Advertisement.Show("rewardedVideo", options);
	}

	void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			WatchedVideo();
		}
		else if (result == ShowResult.Skipped)
		{
			Cancel();
		}
		else if (result == ShowResult.Failed){
			GetError();
		}
		// The mask is hidden after every result, including a failure before the retry dialog
		// appears.
		Singleton<SceneManager>.I.HideMask();
	}

	private void GetError()
	{
		Utils.ShowSimpleDialog(SimpleDialog.DialogType.YesNo, Singleton<MessageManager>.I.GetMessage(Message.ADS_GET_ERROR), ShowVideo, Cancel);
	}

	private void Cancel()
	{
		m_PlayVideoCallback.InvokeNotNull(false);
	}

	private void WatchedVideo()
	{
		m_PlayVideoCallback.InvokeNotNull(true);
	}
}
