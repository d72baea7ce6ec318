/*
 * User record built from an id; name, email and picture start empty or null.
 */
using UnityEngine;

public class IUser
{
	public IUser (string id)
	{
		Id = id;
	}

	public string Id = string.Empty;

	public string Name = string.Empty;

	public string Email = string.Empty;

	public Sprite Picture = null; 

	public bool isPictureLoad = false;
}
