/*
 * Checks the health bar and WinLoseManager's win and loss: what each shows and plays, the time it
 * records, the frozen play after it, and that a second outcome is ignored.
 */
using UnityEngine;
using Xunit;

public class OutcomeTests : GameTest
{
    [Fact]
    public void DamageLowersTheHealthSliderAndZeroLoses()
    {
        PlayerHealth health = Get<PlayerHealth>("Player");
        Run("wait 0.1");
        health.TakeDamage(30f);
        // Losing 30 of 100 health leaves 0.7; the next 100 pins the slider at 0 and loses.
        Assert.Equal(0.7f, health.healthSlider.value, 3);
        health.TakeDamage(100f);
        Assert.Equal(0f, health.healthSlider.value);
        Assert.True(health.man.loseUI.activeSelf);
    }

    [Fact]
    public void WinShowsTheOutcomeCamerasMusicAndTimeAndStopsPlay()
    {
        WinLoseManager outcome = Get<WinLoseManager>("WinLoseManager");
        GameObject zombie = Zombie(5f, 5f);
        // H wins at 1.1 seconds, so the time reads 00:01 and the added zombie is hidden.
        Run("wait 1.1", "press H");

        Assert.True(outcome.winUI.activeSelf);
        Assert.Equal((20, 9), (outcome.transitionCamera.Priority, outcome.winCamera.Priority));
        Assert.Equal("Time: 00:01", outcome.timeText.text);
        Assert.True(outcome.timeText.enabled);
        Assert.True(outcome.musicAudioSource.isPlaying && outcome.musicAudioSource.loop);
        Assert.Equal(outcome.winMusic, outcome.musicAudioSource.clip);
        Assert.False(outcome.playerUI.activeSelf || outcome.playerItem1.activeSelf || outcome.zombieSpawner.activeSelf || zombie.activeSelf);

        // After the win, moves are ignored, and the win camera takes over within 1.5 seconds.
        Run("goto 10 10", "wait 1.5");
        Assert.Equal(default, Program.Find("Player").transform.position);
        Assert.Equal((0, 10), (outcome.transitionCamera.Priority, outcome.winCamera.Priority));

        Get<PlayerHealth>("Player").TakeDamage(100f);
        Assert.False(outcome.loseUI.activeSelf);
    }

    [Fact]
    public void LossKeyLosesAndASecondOutcomeChangesNothing()
    {
        WinLoseManager outcome = Get<WinLoseManager>("WinLoseManager");
        Program.Find("ZombieSpawner").SetActive(false);
        // 65 seconds show as 01:05, and after L neither PlayerWins nor H changes anything.
        Run("wait 65", "press L", "wait 2");
        outcome.PlayerWins();
        Run("press H");

        Assert.Equal((true, false), (outcome.loseUI.activeSelf, outcome.winUI.activeSelf));
        Assert.Equal((10, 0), (outcome.loseCamera.Priority, outcome.winCamera.Priority));
        Assert.Equal(outcome.loseMusic, outcome.musicAudioSource.clip);
        Assert.Equal("Time: 01:05", outcome.timeText2.text);
    }
}
