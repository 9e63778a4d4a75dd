/*
 * Declares a contract for objects that save to and restore from strings.
 */
using UnityEngine;
using System;

public interface ISerialized {

	String Serialize();
	String GetName();
	void Deserialize(String content);
	void UpdatePointers();
}
