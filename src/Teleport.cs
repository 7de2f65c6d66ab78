/*
 * Teleport power-up with a 10-second cooldown. It shifts the start and finish markers of the track
 * and then puts the enemy back at the same distance from the new start. It also marks the finish's
 * MoveFinish as teleported and counts toward the PowerUps achievement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Teleport : MonoBehaviour
{
    public UIButton[] myBtns;
    public UI2DSprite[] myFades;
    public GameObject myEffect;

    private float cooldown;

    // Use this for initialization
    void Start()
    {
        cooldown = 0;
    }

    private IEnumerator DragEnemy(float delta)
    {
        yield return new WaitForSeconds(0.01f);
        // Runs after a short wait so the start marker has its new position; the offset is applied
        // along this object's right axis.
        GameController.Instance.enemy.gameObject.transform.position = GameController.Instance.start.gameObject.transform.position + transform.right * delta;
    }

    public void ActivateTeleport()
    {
        GameController.Instance.finish.GetComponent<MoveFinish>().teleportUsed = true;
        // Turning the effect off and on replays it, even if it is still active.
        myEffect.SetActive(false);
        myEffect.SetActive(true);
        float enemyX = GameController.Instance.enemy.gameObject.transform.position.x;
        float startX = GameController.Instance.start.gameObject.transform.position.x;
        // The enemy's distance ahead of the start, captured before the markers move.
        float delta = enemyX - startX;

        GameController.Instance.finishSprite.leftAnchor.absolute = 1900;
        // Keeps levelDistance between the start and finish anchors.
        GameController.Instance.startSprite.leftAnchor.absolute = 1900 - GameController.Instance.levelDistance;

        StartCoroutine(DragEnemy(delta));
        cooldown = 10;
        foreach (UIButton ui in myBtns) ui.isEnabled = false;

        AchieveManager.Instance.AddLevel(AchieveManager.Type.PowerUps, 1);
    }

    // Update is called once per frame
    void Update()
    {
        cooldown -= Time.deltaTime;
        foreach (UI2DSprite fade in myFades)
        {
            fade.fillAmount = cooldown / 10;
        }
        if (cooldown <= 0)
        {
            foreach (UIButton ui in myBtns) ui.isEnabled = true;
        }
    }
}
