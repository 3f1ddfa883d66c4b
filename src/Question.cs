/*
 * Stores question data as named lists of strings, starting with an empty dictionary.
 */
using UnityEngine;
using System.Collections.Generic;


public class Question
{
    public Dictionary<string, List< string > > data;

    public Question()
    {
		data = new Dictionary<string, List< string > >();
    }
}
