using UnityEngine;

[AddComponentMenu("CyleTor/Components/Shake")]
public class ggComponentShake : ggComponentBase
{
	/// <summary>
	/// Params: [0] shake strength, the radius of a random offset per frame.
	/// </summary>
	public static int ParamsCount { get { return 1; } }
	public static int ShakeForceParamIndex { get { return 0; } }
	public float ShakeForceParam { get { return m_Params[ShakeForceParamIndex]; } set { m_Params[ShakeForceParamIndex] = value; } }
	private Vector3 m_Offset;

	void Awake ()
	{
	}

	void OnDestroy()
	{
	}
	
	void Update()
	{
		Vector3 vector = Random.insideUnitSphere * ShakeForceParam;
		// Zeroing z keeps the shake in the XY plane.
		vector.z = 0;
		// Each frame takes back the last offset, so the object shakes about where it would be.
		transform.position += vector - m_Offset;
		m_Offset = vector;
	}
}
