/*
 * A coin or crystal dropped on screen. It starts with a random push and bounces once off the
 * Floor. After 3 s, or sooner if clicked, it flies to its target while fading. On arrival it pays
 * out x and goes back to the CoinTweener pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinJump : MonoBehaviour
{
	private CoinTweener ct;
	public float speed = 10.0F;
	public float x = 1.0F;
	private float timer;
	
	private Vector3 startPos;
	private float startTime;
	private float journeyLength;

	public bool isCrystal;
	private UI2DSprite sprite;
	public Sprite crystal;

	private Rigidbody rb;
	private Collider col;

	private bool isClicked;
	private bool isBounced;

	private float bounceDirection;

	void ForceCoin()
	{
		// The sign of this push also decides which way the floor bounce goes.
		bounceDirection = Random.Range(-2f, 2f);
		rb.AddForce(bounceDirection,Random.Range(0f,2f),0);
	}

	void Start () {
		StartCoin();
		if (isCrystal)
			sprite.sprite2D = crystal;
	}

	void StartCoin()
	{
		ct = transform.parent.GetComponent<CoinTweener>();
		startPos = new Vector3(0,0,0);
		
		Physics.IgnoreLayerCollision(4, 5);
		rb = GetComponent<Rigidbody>();
		ForceCoin();
		
		timer = 3;
		sprite = GetComponent<UI2DSprite>();
		col = GetComponent<Collider>();
		isClicked = false;
		// StartCoin runs each time the coin is reused, so the timer and flags are reset here.
		isBounced = false;
	}
	
	public void ResetCoin()
	{
		gameObject.SetActive(true);
		StartCoin();
		sprite.alpha = 1;
	}
	
	public void DestroyCoin()
	{
		transform.position = new Vector3(0,0,0);
		this.gameObject.SetActive(false);
		ct.inactiveCoins.Add(this);
		ct.activeCoins.Remove(this);
	}

	void OnTriggerEnter(Collider other)
	{

		// Only the first floor contact bounces and plays the sound.
		if (other.CompareTag("Floor") && !isBounced)
		{
			var direction = 0;
			if (bounceDirection > 0)
				direction = 1;
			else
				direction = -1;
			rb.AddForce(direction * Random.Range(0f, 0.5f), Random.Range(1.1f, 3.5f), 0);
			isBounced = true;
			SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["DropCoin"]);
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag == "Coin"){
			Physics.IgnoreCollision(collision.collider, col);
		}
	}

	// ReSharper disable once InconsistentNaming
	public void OnClick()
	{
		isClicked = true;
	}
	
	// Update is called once per frame
	void Update () {
		// While the coin waits, the else branch stores its latest position, time and distance, so
		// the flight starts from where the coin lies. E.g. a distance of 20 at speed 10 takes 2 s;
		// Lerp stops at the end point, so the == test then holds.
		var distCovered = (Time.time - startTime) * speed;
		var fracJourney = distCovered / journeyLength;
		timer -= Time.deltaTime;
		var eventPos = ct.endPos.transform.position;
		
		if(isCrystal)
			eventPos = ct.endCrystal.transform.position;
		
		if (timer <= 0 || isClicked)
		{
			transform.position = Vector3.Lerp(startPos, eventPos, fracJourney);
			// Alpha falls from 0.9 to below zero over the flight.
			sprite.alpha = -0.1f + (1 - fracJourney);

			if (transform.position == eventPos)
			{
				if (isCrystal)
				{
					GameController.Instance.AddCrystals((int) x);
				}
				else
				{
					GameController.Instance.AddTapMoney(x);
				}
				// Pooled coins go back to the pool; any other coin is destroyed.
				if (ct.activeCoins.Contains(this))
					DestroyCoin();
				else
					Destroy(gameObject);
			}
		}
		else
		{
			startPos = transform.position;
			startTime = UnityEngine.Time.time;
			journeyLength = Vector3.Distance(startPos, eventPos);
		}
	}
	
		
}
