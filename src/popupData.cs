/*
 * Holds three strings, each empty by default: a path, a name and a text.
 */
using UnityEngine;

public class popupData
{
	public string m_path = "";
	public string m_name = "";
	public string m_str = "";
}
