/*
 * Drops three ice pieces in a row from a random base x: Init resets and starts the coroutine,
 * which alternates moving a vertical guide line and revealing the piece under it, then hides
 * everything and deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class csIceParent : MonoBehaviour {

	public GameObject[] _iceObject;
	public LineRenderer _iceLineRenderer;
	public bool _isPlaying = false;

	private float _halfWidth = 400;
	private float _iceWidth = 230;

	private static float[] initPos = {-350.0f, -200.0f, -100.0f};

	/// <summary>
	/// Keeps _isPlaying false whenever the object is inactive, including when makeIce turns it off.
	/// </summary>
	void OnDisable()
	{
		_isPlaying = false;
	}

	public void Init(float x)
	{
		_isPlaying = true;

		gameObject.SetActive (true);

		for(int i =0; i < _iceObject.Length; ++i)
		{
			_iceObject[i].SetActive(false);
		}

		_iceLineRenderer.gameObject.SetActive(false);

		StartCoroutine(makeIce(x));
	}

	IEnumerator makeIce(float x)
	{
		float rndPosX = initPos[Random.Range(0, initPos.Length)];

		_iceLineRenderer.gameObject.SetActive(true);
		_iceLineRenderer.SetPosition(0, new Vector3(rndPosX + _halfWidth, 1500, -3));
		_iceLineRenderer.SetPosition(1, new Vector3(rndPosX + _halfWidth, -100, -3));

		yield return new WaitForSeconds(0.5f);

		_iceObject [0].SetActive (true);
		_iceObject [0].transform.localPosition = new Vector3 (rndPosX, 1500, -3);

		yield return new WaitForSeconds(0.5f);

		_iceLineRenderer.SetPosition(0, new Vector3(rndPosX + _iceWidth + _halfWidth, 1500, -3));
		_iceLineRenderer.SetPosition(1, new Vector3(rndPosX + _iceWidth + _halfWidth, -100, -3));

		yield return new WaitForSeconds(0.5f);

		_iceObject [1].SetActive (true);
		_iceObject [1].transform.localPosition = new Vector3 (rndPosX + _iceWidth, 1500, -3);

		yield return new WaitForSeconds(0.5f);

		_iceLineRenderer.SetPosition(0, new Vector3(rndPosX + (_iceWidth * 2) + _halfWidth, 1500, -3));
		_iceLineRenderer.SetPosition(1, new Vector3(rndPosX + (_iceWidth * 2) + _halfWidth, -100, -3));

		yield return new WaitForSeconds(0.5f);

		_iceObject [2].SetActive (true);
		_iceObject [2].transform.localPosition = new Vector3 (rndPosX + (_iceWidth * 2), 1500, -3);

		yield return new WaitForSeconds(0.5f);

		_iceLineRenderer.gameObject.SetActive(false);

		// The whole sequence lasts five seconds before the object turns itself off.
		yield return new WaitForSeconds(2f);

		gameObject.SetActive (false);
	}

}
