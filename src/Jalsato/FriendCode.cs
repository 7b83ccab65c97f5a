/*
 * Static wrappers around the Android FriendCodePlugin. Each method gets the plugin singleton and
 * registers success and failure handlers on the shared JalsatoReceiver. It then calls a Java
 * method with the receiver's name and the returned callback id, so results arrive later through
 * the handlers and no method returns anything. Every failure handler JSON-decodes its payload into
 * a message string before calling onFailure. The third AddCallback argument is always null here.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Jalsato
{
	public class FriendCode
	{
		/// <summary>
		/// The success payload is parsed into a Code only when onSuccess is set, so a null
		/// onSuccess skips parsing entirely.
		/// </summary>
		public static void LoadCode (Action<Code> onSuccess, Action<string> onFailure)
		{

			using (var pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin")) {
				using (var pluginInstance = pluginClass.CallStatic<AndroidJavaObject> ("getInstance")){
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string id = receiver.AddCallback((json) => {
						if (onSuccess != null) {
							Code code = Code.ParseCodeJson(json);
							onSuccess(code);
						}
					}, (json) => {
						if (onFailure != null) {
							// The failure payload must decode to a JSON string; any other decoded
							// type makes this cast throw InvalidCastException.
							string message = (string)MiniJSON.JsonDecode(json);
							onFailure(message);
						}
					}, null);

					// The receiver's name and the callback id let the Java side route its reply
					// back to the handlers registered above.
					pluginInstance.Call("loadCode", receiver.name, id);
				}
			}
		}

		/// <summary>
		/// startIndex and count are forwarded to Java unchanged. The success payload is expected to
		/// be a JSON array of ids.
		/// </summary>
		public static void LoadFriends (int startIndex, int count, Action<string[]> onSuccess, Action<string> onFailure)
		{
			using (var pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin")) {
				using (var pluginInstance = pluginClass.CallStatic<AndroidJavaObject> ("getInstance")){
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string id = receiver.AddCallback((json) => {
						if (onSuccess != null) {
							// The array is copied into a string array; a payload that is not an
							// array leaves list null and Count throws.
							ArrayList list = MiniJSON.JsonDecode(json) as ArrayList;
							string[] ids = new string[list.Count];
							for (int i = 0; i < list.Count; i++) {
								// Each element is cast directly, so a non-string element throws
								// InvalidCastException.
								ids[i] = (string)list[i];
							}
							onSuccess(ids);
						}
					}, (json) => {
						if (onFailure != null) {
							string message = (string)MiniJSON.JsonDecode(json);
							onFailure(message);
						}
					}, null);

					pluginInstance.Call("loadFriends", receiver.name, id, startIndex, count);
				}
			}
		}

		/// <summary>
		/// Uses as string on success, so a non-string payload gives onSuccess a null owner id
		/// instead of throwing, unlike the cast in the failure path.
		/// </summary>
		public static void LoadOwner (Action<string> onSuccess, Action<string> onFailure)
		{
			using (var pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin")) {
				using (var pluginInstance = pluginClass.CallStatic<AndroidJavaObject> ("getInstance")){
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string id = receiver.AddCallback((json) => {
						if (onSuccess != null) {
							string ownerId = MiniJSON.JsonDecode(json) as string;
							onSuccess(ownerId);
						}
					}, (json) => {
						if (onFailure != null) {
							string message = (string)MiniJSON.JsonDecode(json);
							onFailure(message);
						}
					}, null);

					pluginInstance.Call("loadOwner", receiver.name, id);
				}
			}
		}

		/// <summary>
		/// expireTime is sent to Java exactly as given, and the reply is parsed into a Code the
		/// same way LoadCode parses its reply.
		/// </summary>
		public static void RequestCode (string expireTime, Action<Code> onSuccess, Action<string> onFailure)
		{
			using (var pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin")) {
				using (var pluginInstance = pluginClass.CallStatic<AndroidJavaObject> ("getInstance")){
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string id = receiver.AddCallback((json) => {
						if (onSuccess != null) {
							Code code = Code.ParseCodeJson(json);
							onSuccess(code);
						}
					}, (json) => {
						if (onFailure != null) {
							string message = (string)MiniJSON.JsonDecode(json);
							onFailure(message);
						}
					}, null);
					
					pluginInstance.Call("requestCode", receiver.name, id, expireTime);
				}
			}
		}

		/// <summary>
		/// The success payload is ignored and onSuccess always receives true. The bool carries no
		/// result, and the only other outcome handled here reaches onFailure.
		/// </summary>
		public static void VerifyCode (string code, Action<bool> onSuccess, Action<string> onFailure)
		{
			using (var pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin")) {
				using (var pluginInstance = pluginClass.CallStatic<AndroidJavaObject> ("getInstance")){
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string id = receiver.AddCallback((json) => {
						if (onSuccess != null) {
							onSuccess(true);
						}
					}, (json) => {
						if (onFailure != null) {
							string message = (string)MiniJSON.JsonDecode(json);
							onFailure(message);
						}
					}, null);

					pluginInstance.Call("verifyCode", receiver.name, id, code);
				}
			}
		}

		/// <summary>
		/// As in VerifyCode, the success payload is ignored and onSuccess always receives true.
		/// </summary>
		public static void DeleteCode (Action<bool> onSuccess, Action<string> onFailure)
		{
			using (var pluginClass = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin")) {
				using (var pluginInstance = pluginClass.CallStatic<AndroidJavaObject> ("getInstance")){
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string id = receiver.AddCallback((json) => {
						if (onSuccess != null) {
							onSuccess(true);
						}
					}, (json) => {
						if (onFailure != null) {
							string message = (string)MiniJSON.JsonDecode(json);
							onFailure(message);
						}
					}, null);
					
					pluginInstance.Call("deleteCode", receiver.name, id);
				}
			}
		}
	}
}
