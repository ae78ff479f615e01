using UnityEngine;

public class GameManager : MonoSingletonSC<GameManager> {

	private float score;
	private bool isGameOver;

	// Use this for initialization
	void Start () {

		PlayerManager.Instance.isGamePlay = true;
		PlayerManager.Instance.GameGo();
	}

	// Update is called once per frame
	void Update () {

		if(!isGameOver)
		{
			score += PlayerManager.Instance.GameSpeed * Time.deltaTime;
		}
	}

	public void GameOver()
	{
		isGameOver = true;
	}

	public void SumitScore()
	{
		AndroidManager.Instance.SumitScore((int)score);
	}
}
