/*
 * MonoBehaviour that stores itself in the static inastance field during Awake, so other code can
 * reach it.
 */
using UnityEngine;

public class ShareManager : MonoBehaviour
{
	public static ShareManager inastance = null;

	void Awake()
	{
		inastance = this;
	}

	void Start()
	{
	}

	public void SharefaceBook()
	{
	}

	public void ShareGooglePlusBook()
	{

	}
}
