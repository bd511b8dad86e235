/*
 * Carries the user id and session id that AccountManager saves after set-up or registration.
 */
using UnityEngine;

public class SetUpBean : BaseModel {
	public int userId{get; set;}
	public string sessionId{get; set;}
}
