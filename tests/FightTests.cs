/*
 * Plays combat in the Game scene: fruit against zombies, pumpkin blasts, waves, chasing, the apple
 * boss and the final win. Times come from waits, so most checks bracket an event between two of
 * them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class FightTests : GameTest
{
    [Fact]
    public void FruitFliesForwardAndHurtsTheZombieItHits()
    {
        GameObject zombie = Zombie(0f, 10f);
        Get<Storage>("Player").tomatoCount = 1;
        // The zombie stands 10 units ahead. It still has 30 health at 0.5 seconds and 20 by 1, so
        // one tomato does 10 and vanishes on the hit.
        Run("click", "wait 0.5");
        Assert.Equal(30f, zombie.GetComponent<ZombieHealth>().health);
        Run("wait 0.5");
        Assert.Equal(20f, zombie.GetComponent<ZombieHealth>().health);
        Assert.Empty(All<FruitProjectile>());
    }

    [Fact]
    public void PumpkinBlastHurtsWhatStandsWithinItsRadiusOnly()
    {
        ZombieHealth hit = Zombie(0f, 6f).GetComponent<ZombieHealth>();
        ZombieHealth near = Zombie(3f, 6f).GetComponent<ZombieHealth>();
        ZombieHealth far = Zombie(7f, 6f).GetComponent<ZombieHealth>();
        Get<Storage>("Player").pumpkinCount = 1;
        // The blast takes 15 from the zombie it strikes, 10 from one 3 units aside, and nothing
        // from one 7 units away.
        Run("press Q", "click", "wait 1");
        Assert.Equal((15f, 25f, 30f), (hit.health, near.health, far.health));
    }

    [Fact]
    public void WavesSpawnIdleAreReleasedOnTimeAndGrowByFive()
    {
        WaveManager waves = Get<WaveManager>("ZombieSpawner");
        // With both timers at 1 second, a wave of 2 appears between 1.9 and 2.1 seconds and stands
        // idle.
        waves.waveTimeMax = 1f;
        waves.timeBetweenWaves = 1f;
        Run("wait 1.9");
        Assert.Empty(All<ZombieAI>());
        Run("wait 0.2");
        ZombieAI[] wave = All<ZombieAI>();
        Assert.Equal(2, wave.Length);
        Run("wait 0.5");
        Assert.DoesNotContain(wave, z => z.GetComponent<Animator>().GetBool("IsWalking"));

        // By 3.1 seconds the wave is released with one added zombie, and by 4.1 the second wave
        // brings 7.
        Run("wait 0.5");
        Assert.True(waves.waveInProgress);
        Assert.Equal(3, All<ZombieAI>().Length);
        Run("wait 1");
        Assert.Equal((2, 3 + 7), (waves.currentWave, All<ZombieAI>().Length));
    }

    [Fact]
    public void ReleasedZombiesChaseAndHurtThePlayerWhileFillersStayIdle()
    {
        WaveManager waves = Get<WaveManager>("ZombieSpawner");
        Run("wait 2.1");
        GameObject[] wave = All<ZombieAI>().Select(z => z.gameObject).ToArray();
        Vector3 spawned = wave[0].transform.position;
        Run("wait 1");
        Assert.Equal(spawned, wave[0].transform.position);

        waves.ActivateWave();
        // ActivateWave adds one zombie that stays put, while the wave ends within 2.1 units of the
        // player at the origin.
        GameObject filler = All<ZombieAI>().Select(z => z.gameObject).Except(wave).Single();
        Vector3 fillerSpawned = filler.transform.position;
        Run("wait 15");
        Assert.All(wave, z => Assert.True(Vector3.Distance(z.transform.position, default) < 2.1f));
        Assert.Equal(fillerSpawned, filler.transform.position);
        Assert.True(Get<PlayerHealth>("Player").currentHealth < 100f);
    }

    [Fact]
    public void ZombieKilledByFruitPaysGoesLimpAndVanishes()
    {
        GameObject zombie = Zombie(0f, 5f);
        Get<Storage>("Player").tomatoCount = 3;
        // Three tomatoes of 10 take the 30 health to zero; the zombie goes limp and is destroyed
        // within three seconds.
        Run("click", "wait 0.5", "click", "wait 0.5", "click", "wait 0.5");

        Assert.Equal(15, Get<PlayerMoney>("Player").currentMoney);
        Assert.False(zombie.GetComponent<Rigidbody>().isKinematic);
        Assert.False(zombie.GetComponent<Animator>().enabled);
        Assert.False(zombie.GetComponent<NavMeshAgent>().enabled);
        Run("wait 3");
        Assert.True(zombie == null);
    }

    [Fact]
    public void BossChasesAPlayerInRangeAndHitsInMelee()
    {
        BossAI boss = Get<BossAI>("AppleBoss");
        // Standing at z 50 brings the player into range, and melee takes 20 health within four
        // seconds.
        Run("goto 0 50");
        Assert.Equal(BossAI.BossState.ChasePlayer, boss.currentState);
        Run("wait 4");
        Assert.Equal(80f, Get<PlayerHealth>("Player").currentHealth);
    }

    [Fact]
    public void BossPastItsLeashWalksBackAndHeals()
    {
        BossAI boss = Get<BossAI>("AppleBoss");
        Run("goto 0 50", "wait 2");
        // At the origin the player is past the leash. The boss keeps 70 health for a second, then
        // is idle at 100 three seconds later.
        boss.GetComponent<BossHealth>().TakeDamage(30f);
        Run("goto 0 0");
        Assert.Equal(BossAI.BossState.ReturnToOutpost, boss.currentState);
        Run("wait 1");
        Assert.Equal(70f, boss.GetComponent<BossHealth>().health);
        Run("wait 3");
        Assert.Equal((BossAI.BossState.Idle, 100f), (boss.currentState, boss.GetComponent<BossHealth>().health));
    }

    [Fact]
    public void BossCastsItsAreaAttackOnlyAfterAStretchOutOfReach()
    {
        // At speed 0 the boss never reaches melee. The area attack comes between 14.8 and 15.1
        // seconds and takes 8 to 13 health in its first second.
        Get<NavMeshAgent>("AppleBoss").speed = 0f;
        Run("goto 0 50", "wait 14.8");
        Assert.Empty(All<BossAOE>());
        Run("wait 0.3");
        Assert.Single(All<BossAOE>());
        Run("wait 1");
        Assert.InRange(Get<PlayerHealth>("Player").currentHealth, 87f, 92f);
    }

    [Fact]
    public void DeadBossShowsSpinningStarsIsLaunchedAndIsGoneTenSecondsLater()
    {
        GameObject boss = Program.Find("AppleBoss");
        BossHealth health = boss.GetComponent<BossHealth>();
        Get<Storage>("Player").tomatoCount = 1;
        Run("goto 0 50", "aim AppleBoss", "click", "wait 1");
        Assert.Equal("90", health.healthText.text);

        // The overshooting hit stops health at 0 and hides the label.
        health.TakeDamage(90f);
        health.TakeDamage(50f);
        Assert.Equal(0f, health.health);
        Assert.False(health.healthText.gameObject.activeSelf);
        Quaternion turned = health.stars.transform.rotation;
        Run("wait 1");
        Assert.True(health.stars.activeSelf);
        Assert.NotEqual(turned, health.stars.transform.rotation);
        // The thrown body moves at 10 to 20 units per second and is deactivated between 9.9 and
        // 10.1 seconds after death.
        Assert.InRange(boss.GetComponent<Rigidbody>().linearVelocity.magnitude, 10f, 20f);
        Run("wait 8.9");
        Assert.True(boss.activeSelf);
        Run("wait 0.2");
        Assert.False(boss.activeSelf);
    }

    [Fact]
    public void FarmUnlocksWhenItsWholeGroupIsBeatenAndTheWinComesOnce()
    {
        GameProgressionManager progression = All<GameProgressionManager>().Single();
        // A deactivated boss counts as beaten, and the farm opens only once both are.
        progression.appleBosses = new[] { Program.Find("AppleBoss"), Program.Find("GrapeBoss") };
        progression.appleBosses[0].SetActive(false);
        Run("wait 0.1");
        Assert.False(progression.appleFarm.activeSelf);
        progression.appleBosses[1].SetActive(false);
        Run("wait 0.1");
        Assert.True(progression.appleFarm.activeSelf);

        Program.Find("FinalBoss").SetActive(false);
        // Half a second of frames logs the win line just once.
        string log = Log("wait 0.5");
        Assert.Single(log.Split('\n'), line => line.StartsWith("PLAYER WINS THE GAME!"));
        Assert.True(progression.man.winUI.activeSelf);
    }
}
