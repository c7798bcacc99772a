// Stand-in for the NativeShare plug-in: shares nothing; Share writes the subject, text and files to the log.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
	string subject = "";
	string text = "";
	readonly List<string> files = new List<string>();

	public NativeShare AddFile(string filePath)
	{
		files.Add(filePath);
		return this;
	}

	public NativeShare SetSubject(string subject)
	{
		this.subject = subject;
		return this;
	}

	public NativeShare SetText(string text)
	{
		this.text = text;
		return this;
	}

	public void Share()
	{
		Debug.Log("Share subject: " + subject);
		Debug.Log("Share text: " + text);
		foreach (string file in files)
			Debug.Log("Share file: " + file);
	}
}
