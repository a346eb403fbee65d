/*
 * Shows dialogs one at a time from a first-in, first-out queue over a dimmed backdrop, while force
 * dialogs skip the queue and go on their own root with a second backdrop. AddDialog enqueues the
 * dialog and starts it at once only when m_IsShowing is false. PreShowDialog reparents the dialog,
 * fades the right backdrop to 0.3 alpha over 0.2 seconds and calls Show. When a dialog reports
 * closing through OnClosedDialog, the next queued dialog opens over the same backdrop; if none is
 * queued, the backdrop fades out and OnFadeFinished clears m_IsShowing and checks the queue again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialogManager : Singleton<DialogManager>
{
	[SerializeField] private Transform m_Root;
	[SerializeField] private Image m_ShadowImage;
	[SerializeField] private Transform m_ForceRoot;
	[SerializeField] private Image m_ForceShadowImage;
	private Queue<DialogBase> m_Queue;
	private bool m_IsShowing;

    protected override void Init()
    {
		m_Queue = new Queue<DialogBase>();
    }

	public void ForceShow(DialogBase dialog)
	{
		dialog.SetIsForce();
		PreShowDialog(dialog);
	}

    public void AddDialog(DialogBase dialog)
	{
		m_Queue.Enqueue(dialog);
		// While a queued dialog is open or the backdrop fades out, new ones wait until
		// OnClosedDialog or OnFadeFinished pulls them off the queue.
		if(!m_IsShowing)
		{
			ShowDialog();
		}
	}

	private void ShowDialog()
	{
		if(m_Queue == null || m_Queue.Count <= 0)
		{
			return;
		}
		// A null entry is dropped without showing anything and without touching m_IsShowing.
		DialogBase current = m_Queue.Dequeue();
		if(current == null)
		{
			return;
		}
		PreShowDialog(current);
	}

	public void PreShowDialog(DialogBase currentDialog)
	{
		bool IsForce = currentDialog.GetIsForce();
		GameObject dialogRoot = currentDialog.gameObject;
		dialogRoot.transform.SetParent((!IsForce)? m_Root: m_ForceRoot);
		dialogRoot.transform.localPosition = Vector3.zero;
		dialogRoot.transform.localScale = Vector3.one;
		// The dialog starts flattened to zero height; position and the other axes are reset so it
		// sits at the root origin at unit scale.
		dialogRoot.transform.SetScaleY(0.0f);
		if(IsForce)
		{
			m_ForceShadowImage.gameObject.SetActive(true);
			m_ForceShadowImage.DOFade(0.3f, 0.2f);
		}
		else
		{
			// Only the first dialog of a queued run fades the backdrop in; later ones chained from
			// OnClosedDialog reuse the backdrop that is already visible.
			if(!m_IsShowing)
			{
				m_ShadowImage.gameObject.SetActive(true);
				m_ShadowImage.DOFade(0.3f, 0.2f);
			}	
			m_IsShowing = true;		
		}

		currentDialog.Show();
	}

	public void CloseDialog()
	{
	}

	public void OnClosedDialog(bool IsForce)
	{
		if(IsForce)
		{
			// Closing a force dialog only fades its own backdrop and never advances the normal
			// queue.
			m_ForceShadowImage.DOFade(0.0f, 0.2f).OnComplete(OnForceFadeFinished);
			return;
		}
		
		if(m_Queue != null && m_Queue.Count > 0)
		{
			ShowDialog();	
		}
		else
		{
			m_ShadowImage.DOFade(0.0f, 0.2f).OnComplete(OnFadeFinished);
		}
	}

	public void OnFadeFinished()
	{
		m_IsShowing = false;
		m_ShadowImage.gameObject.SetActive(false);	
		ShowDialog();
	}

	public void OnForceFadeFinished()
	{
		m_ForceShadowImage.gameObject.SetActive(false);	
	}
}
