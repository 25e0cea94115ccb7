// Stand-in for the social network's requests (invites, asking for and sending objects): there are no requests, and sending one answers failure.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialRequests
{
	public enum RequestMode
	{
		Ask,
		Send
	}

	public class Request
	{
	}

	public class ObjectRequest
	{
		public Request request;
		public SocialFriend friend;
		public RequestMode mode;
		public string objectId;
	}

	static SocialRequests instance;
	public static SocialRequests Instance => instance ??= new SocialRequests();

	public void getPendingRequestsWithPayload(Action<List<ObjectRequest>> callback)
	{
		callback(new List<ObjectRequest>());
	}

	public void askForObject(string message, List<string> userIds, string objectId, CallbackSuccess callback)
	{
		fail("ask for " + objectId, callback);
	}

	public void sendObject(string message, List<string> userIds, string objectId, CallbackSuccess callback)
	{
		fail("send " + objectId, callback);
	}

	public void inviteFriends(string message, List<string> userIds, CallbackSuccess callback)
	{
		fail("invite friends", callback);
	}

	public void deleteRequests(List<Request> requests, Action<bool> callback)
	{
		callback(false);
	}

	static void fail(string what, CallbackSuccess callback)
	{
		Debug.Log("[Social] " + what + " failed: the social network is not available");
		callback(false);
	}
}
