/*
 * Lets an object react to game pause and resume and register itself for them.
 */
using UnityEngine;

public interface IPausable {
	void OnPauseGame ();
	void OnResumeGame ();
	void RegisterToPauseManager ();
}
