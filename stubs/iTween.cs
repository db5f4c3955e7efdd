// Small working replacement of the iTween add-on: a move puts the object at the end of its path at
// once; the timed motion is not played.
using System.Collections;
using UnityEngine;

public class iTween
{
	public enum EaseType { easeInQuad }

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3[] path = (Vector3[])args["path"];
		target.transform.position = path[path.Length - 1];
	}
}
