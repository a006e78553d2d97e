/*
 * Pairs a menu name with lists of media items keyed by string.
 */
using System.Collections.Generic;

public struct MenuContent 
{
	public string m_sMenuName;
	public Dictionary<string, List<MediaData>> m_dicMediaData;
}
