public enum ChattingKind
{
	/// <summary>
	/// Chanel is 0, so an unset field means channel chat.
	/// </summary>
	Chanel = 0,	// 채널
	SecretTalk,	// 귓속말
	Guild		// 길드 대화
}
