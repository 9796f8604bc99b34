/*
 * Plays break particles from a fixed pool and a single smoke effect by activating preassigned
 * ParticleSystem objects at given positions.
 */
using UnityEngine;

public class ParticlesController : Singleton<ParticlesController>
{
	#region Fields

	[SerializeField]
	private ParticleSystem[] _Break;

	[SerializeField]
	private ParticleSystem _Smoke;

	#endregion Fields

	#region MonoBehaviour

	private void Start()
	{
	}

	private void Update()
	{
	}

	#endregion MonoBehaviour

	#region Public methode

	public void LaunchParticle(Color color, Vector2 blockPosition)
	{
		for (int particleSystemIndex = 0; particleSystemIndex < _Break.Length; particleSystemIndex++)
		{
			// Takes the first inactive system in _Break; if every one is active the call does
			// nothing, so the pool size caps simultaneous breaks.
			if (!_Break[particleSystemIndex].gameObject.activeSelf)
			{
				_Break[particleSystemIndex].gameObject.SetActive(true);
				_Break[particleSystemIndex].transform.position = blockPosition;

				var mainModule = _Break[particleSystemIndex].main;
				mainModule.startColor = color;

				break;
			}
		}
	}

	public void LaunchSmoke(Vector2 smokePosition)
	{
		_Smoke.gameObject.SetActive(true);
		_Smoke.transform.position = smokePosition;
	}

	#endregion Public methode
}
