/*
 * Holds the results of a version check. The properties are read-only from outside and are filled
 * through the Set methods, which VerDataParser calls while parsing.
 */
using UnityEngine;

public class VerData{

	public VerData()
	{
	}
	public  float version {get;private set;}
	public  string versionURL{get;private set;}
	public int forceUpdate{get;private set;}
	public  string versionMsg{get;private set;}

	public void SetVersion(float var)
	{
		this.version = var;
	}

	public void SetVersionURL(string var)
	{
		this.versionURL = var;
	}

	public void SetForceUpdate(int var)
	{
		this.forceUpdate = var;
	}

	public void SetVersionMsg(string var)
	{
		this.versionMsg = var;
	}

}
