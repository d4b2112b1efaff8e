/*
 * Editor note component; Reset stamps the OS user name and today's date.
 */
using UnityEngine;
using System;

public class Comment : MonoBehaviour {
	public string author;
	public string date;
	[TextArea(8,4)]
	public string text;
	void Reset() {
		this.author = Environment.UserName;
		this.date = System.DateTime.Today.ToLongDateString();
	}
}
