/*
 * Serializable text containers: a language holds a list of entries, and each entry is a list of
 * strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ClassLanguage
{
	public List<ClassString> language;
}

[Serializable]
public class ClassString
{
	public List<string> text = new List<string>();
}
