/*
 * Moves one car, the player's or the enemy's, along the track and plays its jumps. Each
 * FixedUpdate rebuilds the local x. The enemy advances at a speed set by GameController values and
 * its boss tier. The player sits at deltaPlayerX and runs any jump it has asked for. The Change
 * and Activate methods swap the visible model, fetch its tween and Animator again, and write the
 * matching card id to CardManager.currentEnemy.
 */
using System;
using System.Collections;
using UnityEngine;

public class CarJumping : MonoBehaviour
{
	public bool isPlayer;
	private Vector3 basic;
	private float timer;
	public float deltaSpeed;

	public float deltaPlayerX;

	public bool isSmallBoss;
	public bool isBigBoss;

	public GameObject car;

	private TweenPosition twp;
	private Animator carAnimator;

	/// <summary>
	/// Jump request; Jump uses it only once jumpDelay has run out, so a request made during the 0.7
	/// s cooldown waits instead of being lost.
	/// </summary>
	public bool isJump;
	public float jumpDelay;

	private int carIndex;
	public GameObject[] cars;
	public GameObject[] miniBosses;
	public GameObject[] bosses;

	[Header("Hallow")]
	public GameObject[] carsHallow;
	public GameObject[] miniBossesHallow;
	public GameObject[] bossesHallow;

	[Space(5)]
	public Wheels wheels;
	public Upgrade wheelUpgrade;
	public TweenScale shadow;

	private float animatorTimer;

	private float bossMultiplier = 1;

	public void NoAnimator()
	{
		carAnimator.enabled = false;
	}

	/// <summary>
	/// In the player's tutorial the Animator stays on only while animatorTimer runs;
	/// ActivateAnimator refills it to 0.75 s and this turns the Animator off once it reaches zero.
	/// </summary>
	private void AnimatorStatus()
	{
		animatorTimer -= Time.deltaTime;
		if (animatorTimer <= 0)
		{
			NoAnimator();
		}
	}

	IEnumerator DeativateAnimator()
	{
		yield return new WaitForSeconds(0.75f);
		carAnimator.enabled = false;
	}

	public void ActivateAnimator()
	{
		animatorTimer = 0.75f;
		carAnimator.enabled = true;
	}

	private void Save()
	{
		if (!isPlayer)
			PlayerPrefs.SetFloat("EnemyX", transform.localPosition.x);
	}

	private void OnDestroy()
	{
	}

	public void ApplyWheel(int val)
	{
		// Each five points of val selects the next wheel pair, e.g. val 12 gives index 2; pairs
		// shown earlier are not hidden here.
		var wheelIndex = val / 5;
		wheels.wheel1[wheelIndex].SetActive(true);
		wheels.wheel2[wheelIndex].SetActive(true);

	}

	private void ChangeWheels()
	{
		Debug.Log(wheelUpgrade.level);
		foreach (var wheel in wheels.wheel1)
			wheel.SetActive(false);
		// Shows one wheel per 500 upgrade levels, e.g. level 1200 shows index 2; wheel2 may be
		// empty, hence the length check.
		wheels.wheel1[wheelUpgrade.level / 500].SetActive(true);
		foreach (var wheel in wheels.wheel2)
			wheel.SetActive(false);

		if (wheels.wheel2.Length > 0)
			wheels.wheel2[wheelUpgrade.level / 500].SetActive(true);
	}

	// Use this for initialization

	private void Start()
	{
		deltaPlayerX = 0;
		deltaSpeed = 2.5f;
		timer = 1;
		basic = transform.localPosition;

		isJump = false;
		jumpDelay = 0;

		carIndex = 0;

		twp = car.GetComponent<TweenPosition>();
		carAnimator = car.GetComponent<Animator>();

		// Wheel tweens end 3 units below where they start, so a jump lowers the wheels by that
		// much.
		if (wheels)
			foreach (var wh in wheels.wheels)
				wh.to.y = wh.from.y - 3f;

		if (!isPlayer)
		{
			// The enemy resumes at the x that Save wrote every step, or at 0 the first time.
			transform.localPosition = new Vector3(PlayerPrefs.GetFloat("EnemyX", 0), 0,0);
		}
	}

	private IEnumerator JumpDown()
	{
		// 0.15 s after a jump starts, the shadow, body and wheel tweens play backwards to bring
		// the car down.
		yield return new WaitForSeconds(0.15f);
		shadow.PlayReverse();
		twp.PlayReverse();
		if (wheels)
			foreach (var wh in wheels.wheels)
				wh.PlayReverse();
	}

	private void DeativateAll()
	{
		car.SetActive(false);
	}

	public void ChangePlayer(int val)
	{
		carIndex += val;
		// The model index follows the current era and falls back to 0 when there is no model for
		// that era.
		carIndex = EraManager.Instance.eraNum;

		if (carIndex >= cars.Length)
			carIndex = 0;

		DeativateAll();

		if (GameController.Instance.isHallow)
		{
			carsHallow[0].SetActive(true);
			car = carsHallow[0];
		}
		else
		{
			cars[carIndex].SetActive(true);
			car = cars[carIndex];
		}
		// Fetched again because car now points to another model, which has its own tween, Animator
		// and wheels.
		twp = car.GetComponent<TweenPosition>();
		carAnimator = car.GetComponent<Animator>();
		wheels = car.GetComponent<Wheels>();
		if(wheels)
		foreach (var wh in wheels.wheels)
			wh.to.y = wh.from.y - 3f;
	}

	public void ChangeEnemy(int val)
	{
		isSmallBoss = false;
		isBigBoss = false;

		// Random.Range with ints leaves out the upper bound, so each era has two enemy models: era
		// 3 picks 6 or 7.
		carIndex = UnityEngine.Random.Range(2*EraManager.Instance.eraNum,2*(EraManager.Instance.eraNum+1));

		if (carIndex >= cars.Length)
			carIndex = 0;

		DeativateAll();

		if (GameController.Instance.isHallow)
		{
			carIndex = UnityEngine.Random.Range(0,2);
			carsHallow[carIndex].SetActive(true);
			car = carsHallow[carIndex];
			CardManager.Instance.currentEnemy = 101 + (carIndex % 2);
		}
		else
		{
			cars[carIndex].SetActive(true);
			car = cars[carIndex];
			// The card id is 5·era+1 or 5·era+2, set by model parity, e.g. index 7 in era 3 gives
			// 17; Hallow enemies use 101 or 102.
			CardManager.Instance.currentEnemy = 5 * EraManager.Instance.eraNum + 1 + (carIndex % 2);
		}

		twp = car.GetComponent<TweenPosition>();
		carAnimator = car.GetComponent<Animator>();

		JumpNoDelay();
		UIController.Instance.SetBossIcon(0);
	}

	public void ActivateSmallBoss()
	{
		isSmallBoss = true;
		isBigBoss = false;
		DeativateAll();
		if (GameController.Instance.isHallow)
		{
			miniBossesHallow[0].SetActive(true);
			car = miniBossesHallow[0];
			CardManager.Instance.currentEnemy = 103;
		}
		else
		{
			// Boss models are picked by era; the card id is 5·era+3 here and 5·era+4 for the big
			// boss.
			miniBosses[EraManager.Instance.eraNum].SetActive(true);
			car = miniBosses[EraManager.Instance.eraNum];
			CardManager.Instance.currentEnemy = 5 * EraManager.Instance.eraNum + 3;
		}

		twp = car.GetComponent<TweenPosition>();
		carAnimator = car.GetComponent<Animator>();

		JumpNoDelay();
		UIController.Instance.SetBossIcon(1);
	}

	public void ActivateBoss()
	{
		isSmallBoss = false;
		isBigBoss = true;
		DeativateAll();

		if (GameController.Instance.isHallow)
		{
			bossesHallow[0].SetActive(true);
			car = bossesHallow[0];
			CardManager.Instance.currentEnemy = 104;
		}
		else
		{
			bosses[EraManager.Instance.eraNum].SetActive(true);
			car = bosses[EraManager.Instance.eraNum];
			CardManager.Instance.currentEnemy = 5 * EraManager.Instance.eraNum + 4;
		}

		twp = car.GetComponent<TweenPosition>();
		carAnimator = car.GetComponent<Animator>();

		JumpNoDelay();
		UIController.Instance.SetBossIcon(2);
	}

	void JumpNoDelay()
	{
		// Each tween is played, rewound and played again, so a jump starts over even if the last
		// one is still running.
		shadow.PlayForward();
		shadow.ResetToBeginning();
		
		shadow.PlayForward();
		twp.PlayForward();
		twp.ResetToBeginning();
		twp.PlayForward();
		if (wheels)
		foreach (var wh in wheels.wheels)
		{
			wh.PlayForward();
			wh.ResetToBeginning();
			wh.PlayForward();
		}


		if (carAnimator)
			carAnimator.SetTrigger("Jump");

		StartCoroutine(JumpDown());
	}

	private void Jump()
	{
		jumpDelay -= Time.deltaTime;
		if (isJump && jumpDelay <= 0)
		{
			JumpNoDelay();

			isJump = false;
			jumpDelay = 0.7f;
		}
	}

	private void FixedUpdate()
	{
		if(GameController.Instance.isTutorial && isPlayer)
			AnimatorStatus();
		else
			ActivateAnimator();
		
		timer -= Time.deltaTime;

		if (timer <= 0)
		{
			timer = 1;
		}

		if (deltaPlayerX > 0)
			deltaPlayerX -= 10 * Time.deltaTime * 5;

		if (!isPlayer)
		{
			bossMultiplier = 1f;
			if(isSmallBoss)
				bossMultiplier = 1.35f;
			if(isBigBoss)
				bossMultiplier = 1.7f;
			
			basic = new Vector3(transform.localPosition.x, 0, 0);
			var nerfBoost = GameController.Instance.playerBoost * GameController.Instance.playerNerf;
			var speedNerfBoost = nerfBoost / bossMultiplier;
			
			// The enemy stands still during the comic, the tutorial panel or slowed time. Example:
			// boost·nerf 1, big boss (1.7), finishSpeed 0, deltaSpeed 2.5 gives 2.5·5.7·1.7 ≈ 24.2
			// units per step, with no deltaTime factor.
			if 
			(
				!GameController.Instance.isComic
				&& !UIController.Instance.tutorialPanel.activeInHierarchy
				&& Time.timeScale > 0.5f
			)
				basic += transform.right * deltaSpeed * (5.7f / speedNerfBoost - nerfBoost * GameController.Instance.finishSpeed * 0.38f);
		}
		else
		{
			basic = new Vector3(deltaPlayerX, 0, 0);
			Jump();
		}

		transform.localPosition = new Vector3(basic.x, basic.y, 0);
		Save();
	}
}
