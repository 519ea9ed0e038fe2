/*
 * Declares a private nested class holding one public continent_name string.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class GDPRManager
{
	
	class ContinentName
	{
		public string continent_name;
	}
}
