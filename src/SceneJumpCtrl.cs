/*
 * Offers its own lazily created SceneStateCtrl, separate from SceneStateCtrl.instance, and
 * JumpMainScene loads the Main scene whatever argument it gets.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using AssemblyCSharp;

public class SceneJumpCtrl
{
	private static SceneStateCtrl _instance;
	static List<System.Object> _stack;

	public static SceneStateCtrl instance {
		get {
			if (_instance == null) {
				_instance = new SceneStateCtrl ();
				_stack = new List<System.Object> ();
			}

			return _instance;
		}
	}

	public void JumpMainScene<T>(T obj) where T:IJumpMainScene
    {
		SceneManager.LoadScene("Main");
	}
}
