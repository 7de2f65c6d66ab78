/*
 * Drives a race marker that is either the finish line (isFinish) or the start line, sliding it
 * left every physics step and saving its anchor position in PlayerPrefs. On the finish instance,
 * trigger contacts decide the race. A Player contact with the hero ahead of the enemy pays rewards
 * and, unless a boss was failed, advances the level and picks the next enemy through ChangeCars; a
 * contact with the enemy ahead can mark a boss as failed. Every decided race ends in ResetAll,
 * which repositions both lines from levelDistance. isBossFailed is saved, so after a restart a
 * failed boss is still replaced by a normal enemy.
 */
using UnityEngine;
using System.Collections;

public class MoveFinish : MonoBehaviour {
    UI2DSprite me;
    public bool isFinish;
    public UI2DSprite startLine;
    public GoldRain goldRain;
    public bool isBossFailed = false;
    public bool teleportUsed = false;
    public bool playerFinished = false;

    /// <summary>
    /// Base left-anchor offset for the start line; the finish sits levelDistance beyond it.
    /// </summary>
    int resetPos = 1800;

    void Start() {
        teleportUsed = false;
        me = GetComponent<UI2DSprite>();
        isBossFailed = false;

        resetPos = 1800;
        // Wider screens get the smaller offset: 1080x1920 gives 0.5625 and keeps 1800, while
        // 720x1200 gives 0.6 and switches to 1500.
        if ((float)Screen.width / (float)Screen.height > 0.56875f) {
            resetPos = 1500;
        }

        if (isFinish) {
            // Without a saved position the finish starts at resetPos plus the current level
            // distance.
            me.leftAnchor.absolute = PlayerPrefs.GetInt("FinishX", resetPos+GameController.Instance.levelDistance);
            isBossFailed = PlayerPrefs.GetInt("BossFailed",0) > 0;
            // A saved boss failure restores a normal enemy instead of letting ChangeCars pick the
            // boss again for the same level.
            if (isBossFailed) {
                GameController.Instance.enemy.ChangeEnemy(1);
                UIController.Instance.UpdateBossStatus(false);
                isBossFailed = true;
            }
            else ChangeCars();
            // Runs after the enemy is chosen, because the distance is read from the enemy's boss
            // flags.
            RecalculateDistance();
        } else
            me.leftAnchor.absolute = PlayerPrefs.GetInt("StartX", resetPos);
    }

    void Save() {
        if (isFinish) {
            PlayerPrefs.SetInt("FinishX", me.leftAnchor.absolute);
            // BossFailed is written as 0 first and overwritten with 1 only while a boss failure is
            // pending.
            PlayerPrefs.SetInt("BossFailed", 0);
            if (isBossFailed)
                PlayerPrefs.SetInt("BossFailed", 1);
        } else
            PlayerPrefs.SetInt("StartX", me.leftAnchor.absolute);
    }

    void RecalculateDistance() {
        var boss = GameController.Instance.enemy;
        int dist = 1;
        // A big boss overrides a small one, so an enemy flagged as both gets a distance of 6; any
        // other enemy gets 1.
        if (boss.isSmallBoss)
            dist = 3;
        if (boss.isBigBoss)
            dist = 6;
        GameController.Instance.SetLevelDistance(dist);
    }

    public void ChangeCars() {
        GameController.Instance.hero.ChangePlayer(1);
        if (!GameController.Instance.isHallow) {
            // The era's big boss comes on the last level of its block of requiredLevel x 11
            // levels: requiredLevel 3 gives level 32. This test runs first, so level 32 gets the
            // big boss even though 33 is also a multiple of 11.
            if (EraManager.Instance.currentLevel == EraManager.Instance.requiredLevel[EraManager.Instance.eraNum] * 11 - 1) {
                GameController.Instance.enemy.ActivateBoss();
                UIController.Instance.UpdateBossButton(true);
                UIController.Instance.UpdateBossStatus(true);
            } else if ((EraManager.Instance.currentLevel + 1) % 11 == 0) {
                // Otherwise every eleventh level (10, 21, ...) gets a small boss.
                GameController.Instance.enemy.ActivateSmallBoss();
                UIController.Instance.UpdateBossButton(true);
                UIController.Instance.UpdateBossStatus(true);
            } else {
                GameController.Instance.enemy.ChangeEnemy(1);
                UIController.Instance.UpdateBossButton(false);
            }
        } else {
            // In hallow mode the bosses follow fixed cycles: level 54 gets the big boss, and
            // levels 10, 21, 32 and 43 get a small boss.
            if ((EraManager.Instance.currentLevelHallow + 1) % 55 == 0) {
                GameController.Instance.enemy.ActivateBoss();
                UIController.Instance.UpdateBossButton(true);
                UIController.Instance.UpdateBossStatus(true);
            } else if ((EraManager.Instance.currentLevelHallow + 1) % 11 == 0) {
                GameController.Instance.enemy.ActivateSmallBoss();
                UIController.Instance.UpdateBossButton(true);
                UIController.Instance.UpdateBossStatus(true);
            } else {
                GameController.Instance.enemy.ChangeEnemy(1);
                UIController.Instance.UpdateBossButton(false);
            }
        }
    }

    IEnumerator WaitPlayer() {
        // playerFinished stays true until this short delay passes, so an Enemy contact just after
        // a win skips the boss-failure check.
        yield return new WaitForSeconds(0.01f);
        playerFinished = false;
        UIController.Instance.ResetPositions();
    }

    /// <summary>
    /// Places this marker at resetPos plus levelDistance and startLine at resetPos, so it lays out
    /// the track correctly only on the finish instance.
    /// </summary>
    public void ResetAll() {
        // Distance is recomputed first so the new finish position reflects the current enemy.
        RecalculateDistance();
        me.leftAnchor.absolute = resetPos+GameController.Instance.levelDistance;
        startLine.leftAnchor.absolute = resetPos;

        GameController.Instance.ResetEnemy();
        teleportUsed = false;

        UIController.Instance.ResetPositions();

        StartCoroutine(WaitPlayer());
    }

    public void GoBoss() {
        // Clearing the failure lets ChangeCars choose the boss for the current level again.
        isBossFailed = false;
        ChangeCars();
        UIController.Instance.UpdateBossStatus(true);
        ResetAll();
    }

    public void NoBoss() {
        // The race continues against a normal enemy, and the stored failure blocks level progress
        // until GoBoss clears it.
        isBossFailed = true;
        GameController.Instance.enemy.ChangeEnemy(1);
        UIController.Instance.UpdateBossStatus(false);
        ResetAll();
    }

    void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            if (isFinish) {
                // The hero wins when its x is past the enemy's at the moment it touches the
                // finish.
                if (GameController.Instance.hero.transform.position.x > GameController.Instance.enemy.transform.position.x) {   
                    playerFinished = true;
                    
                    // quantity is the gold drop count: 1 for a normal enemy, 5 for a small boss
                    // and 10 for a big boss, which also add 1 or 3 crystal drops.
                    int quantity = 1;
                    if (GameController.Instance.enemy.isSmallBoss) {
                        quantity = 5;
                        goldRain.SpawnOnFinish(1, 1, true);
                    }
                    if (GameController.Instance.enemy.isBigBoss) {
                        quantity = 10;
                        goldRain.SpawnOnFinish(3, 1, true);
                    }

                    GameController.Instance.AddMoney(0);
                    // Each gold drop is worth 600 in hallow mode and 300 otherwise.
                    if (GameController.Instance.isHallow)
                        goldRain.SpawnOnFinish(quantity, 600, false);
                    else
                        goldRain.SpawnOnFinish(quantity, 300, false);

                    // After a boss failure the win is still paid, but the level does not advance.
                    if (!isBossFailed) {
                        CardManager.Instance.UnlockCurrent();
                        if (GameController.Instance.isHallow)
                            EraManager.Instance.NextHallowLevel();
                        else
                            EraManager.Instance.NextLevel();
                        EraManager.Instance.CheckEra();
                        ChangeCars();
                        // maxLevel only grows, and it is compared with currentLevel after the
                        // advance.
                        if (StatisticsManager.Instance.GetStat(StatisticsManager.Type.maxLevel) < EraManager.Instance.currentLevel) {
                            StatisticsManager.Instance.SetStat(StatisticsManager.Type.maxLevel, EraManager.Instance.currentLevel);
                        }
                    }
                    StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalRaces, 1);
                    AchieveManager.Instance.AddLevel(AchieveManager.Type.RacesWon, 1);
                    // A drop count above 1 means the beaten enemy was a boss.
                    if (quantity > 1) {                        
                        StatisticsManager.Instance.AddStat(StatisticsManager.Type.totalBosses, 1);
                        AchieveManager.Instance.AddLevel(AchieveManager.Type.BossesWon, 1);
                    }
                }
                else {
                    // A lost race only matters against a boss: the boss is swapped for a normal
                    // enemy and the failure is recorded.
                    if (GameController.Instance.enemy.isSmallBoss || GameController.Instance.enemy.isBigBoss) {
                        GameController.Instance.enemy.ChangeEnemy(1);
                        UIController.Instance.UpdateBossStatus(false);
                        isBossFailed = true;
                    }
                }
                // The track resets after every Player contact at the finish, whether the race was
                // won or lost.
                ResetAll();
            }
        } else if (other.CompareTag("Enemy")) {
            // An enemy reaching the finish ends the race unless teleportUsed is set.
            if (isFinish && !teleportUsed) {                
                if (!playerFinished) {
                    if (GameController.Instance.enemy.isSmallBoss || GameController.Instance.enemy.isBigBoss) {
                        // The boss counts as failed only if the hero is still behind it.
                        if (GameController.Instance.hero.transform.position.x < GameController.Instance.enemy.transform.position.x) {
                            GameController.Instance.enemy.ChangeEnemy(1);
                            UIController.Instance.UpdateBossStatus(false);
                            isBossFailed = true;
                        }
                    }
                }
                ResetAll();
            }
        }
    }

    void FixedUpdate() {
        // Marker speed per step is playerBoost x playerNerf x finishSpeed, truncated to an int:
        // 1.5 x 1 x 3 = 4.5 moves the anchor 4 units left.
        float speed = GameController.Instance.playerBoost * GameController.Instance.playerNerf;
        float resSpeed = speed * GameController.Instance.finishSpeed;

        if (Mathf.Abs(GameController.Instance.hero.gameObject.transform.position.x - GameController.Instance.finish.transform.position.x) <= 0.6f ||
           Mathf.Abs(GameController.Instance.hero.gameObject.transform.position.x - GameController.Instance.start.transform.position.x) <= 0.6f) {
            // A timeScale of 0.5 or less, such as a pause, stops the marker.
            if (Time.timeScale > 0.5f)
                me.leftAnchor.absolute -= (int)resSpeed;
        } else if (Time.timeScale > 0.5f)
            me.leftAnchor.absolute -= (int)resSpeed;

        // The position is saved every physics step, so a restart resumes from where the markers
        // were.
        Save();
    }
}
