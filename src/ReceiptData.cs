/*
 * Serializable holder for a store receipt: the raw Payload string and its parsed PayloadData.
 * Assigning to payload ignores the value given and instead deserializes the Payload string into
 * data with PlayFab's JSON parser.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using PlayFab;
using PlayFab.ClientModels;
using LitJson;
using DG.Tweening;
using UnityEngine.Events;

[System.Serializable]
public class ReceiptData
{
	public string Payload;

	public PayloadData data;

	public PayloadData payload
	{
		get
		{
			return data;
		}
		set
		{
			data = PlayFab.Json.PlayFabSimpleJson.DeserializeObject<PayloadData>(Payload, null);
		}
	}

	[System.Serializable]
	public class PayloadData
	{
		public object json;

		public object signature;
	}
}
