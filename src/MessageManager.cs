/*
 * Loads the localized message list for the player's language from a Resources asset and hands out
 * entries by Message enum value.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageManager : Singleton<MessageManager>
{
	private const string LANGUAGE_FILE_NAME_EN = "Message_EN";
	private const string LANGUAGE_FILE_NAME_CN = "Message_CN";
	private const string LANGUAGE_FILE_NAME_JA = "Message_JP";
	private const string MESSAGE_ROOT_PREFIX = "Data/{0}";
	private const string ERROR_MESSAGE = "Get Message Error!";
	private List<string> m_Messages;

	protected override void Init()
	{
		RefreshMessage();
	}

	public void RefreshMessage()
	{
		string messageFile;
		PlayerStatus.Language currentLanguage = Singleton<PlayerStatus>.I.GetCurrentLanguage();
		switch(currentLanguage)
		{
			// Language.None and Language.Other both fall here, so they get the English file.
			default:
				messageFile = LANGUAGE_FILE_NAME_EN;
				break;
			case PlayerStatus.Language.Chinese:
				messageFile = LANGUAGE_FILE_NAME_CN;
				break;
			case PlayerStatus.Language.Japanese:
				messageFile = LANGUAGE_FILE_NAME_JA;
				break;
		}
		string path = string.Format(MESSAGE_ROOT_PREFIX, messageFile);
		MessageCreator obj = Resources.Load<MessageCreator>(path);
		m_Messages = obj.messages;
	}

	public string GetMessage(Message key)
	{
		// Lookups before a successful load, or against an empty list, return the fixed error text
		// instead of throwing.
		if(m_Messages == null || m_Messages.Count <= 0)
		{
			return ERROR_MESSAGE;
		}
		// The enum's integer value is the list position, so the asset's entry order must match the
		// Message enum.
		int index = (int)key;
		if(index < 0 || index >= m_Messages.Count)
		{
			return ERROR_MESSAGE;
		}
		// "@@" in stored text marks a line break.
		return m_Messages[index].Replace("@@", "\n");
	}
}
