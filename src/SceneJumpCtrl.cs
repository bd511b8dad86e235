/*
 * Offers SceneStateCtrl.instance, with its back stack, and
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
				_instance = SceneStateCtrl.instance;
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
