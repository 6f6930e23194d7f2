/*
 * Checks the player: walking, jumping and footsteps, mouse look at the saved sensitivity, the horn
 * shot and its reload, and the dash. It also covers health with its HUD faces and the ultimate's
 * charge and effect. Tests start from the menu through Play, click Play, then feed frames with
 * held axes and buttons through Run.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayerTests : Play
{
    [Fact]
    public void MovesAlongItsAxesAtItsSpeedWithFootstepsOnTheGround()
    {
        // A one-frame turn of Mouse X=13.5 at the default sensitivity faces the player along +x,
        // so 60 frames of walking must end at x 5 and z 0.
        Run("click Play", "1 Mouse X=13.5", "60 Vertical=1");
        Assert.Equal(5, Player.position.x, 1);
        Assert.Equal(0, Player.position.z, 1);
        AudioSource steps = Player.GetComponent<AudioSource>();
        Assert.True(steps.isPlaying);
        Vector3 start = Player.position;
        // Both axes held must still cover 5 in 60 frames, so walking diagonally is no faster.
        Run("60 Horizontal=1,Vertical=1");
        Assert.Equal(5, Vector3.Distance(start, Player.position), 1);
        Run("1");
        Assert.False(steps.isPlaying);

        Run("10 Jump,Vertical=1");
        Assert.False(steps.isPlaying);
        float top = 0;
        for (int i = 0; i < 90; i++)
        {
            Run("1");
            top = Math.Max(top, Player.position.y);
        }
        Assert.InRange(top, 2.8f, 3.1f);
        Assert.Equal(1, Player.position.y, 1);
    }

    [Fact]
    public void MouseTurnsTheBodyAndPitchesTheCameraBySavedSensitivity()
    {
        // At sensitivity 600, each mouse unit turns 10 degrees. Mouse X=6 turns the body 60
        // degrees, and Mouse Y=-3 tilts the camera down 30 degrees, so forward.y is -0.5.
        Run("click Settings", "slide Sensitivity 600", "click Back", "click Play", "1 Mouse X=6,Mouse Y=-3");
        Transform camera = Camera.main.transform;
        Assert.Equal(60, Math.Atan2(Player.forward.x, Player.forward.z) * 180 / Math.PI, 2);
        Assert.Equal(-0.5, camera.forward.y, 3);
        // A huge upward turn ends looking straight up, y 1, so the pitch is held at 90 degrees.
        Run("1 Mouse Y=100");
        Assert.Equal(1, camera.forward.y, 3);
        Run("30 Vertical=1");
        Assert.Equal(Player.position + new Vector3(0, 0.6f, 0), camera.parent.position);
        Assert.Equal(Player.rotation, camera.parent.rotation);
    }

    [Fact]
    public void ShotHitsTheFirstColliderAheadWithinRangeOncePerReload()
    {
        Run("click Play");
        Player.position = new Vector3(-8, 1, -3);
        Health behindWall = Spawn(new Vector3(-8, 1, 3)).health;
        Run("1 Fire1");
        Assert.Equal(3, behindWall.GetCurrentHealth());

        Player.position = new Vector3(0, 1, 0);
        Run("60");
        Health ahead = Spawn(new Vector3(0, 1, 10)).health;
        Run("1 Fire1", "1 Fire1");
        Assert.Equal(3 - Find<ClownHorn>("Camera").damage, ahead.GetCurrentHealth());
        // After turning away and reloading, a third shot must miss; the first hit took one point,
        // 3 to 2.
        Run("1 Mouse X=27", "60", "1 Fire1");
        Assert.Equal(2, ahead.GetCurrentHealth());
        Assert.Equal(3, behindWall.GetCurrentHealth());
    }

    [Fact]
    public void DashPushesAwayFromTheViewOncePerReloadAndNotWithAShot()
    {
        Run("click Play", "1 Fire2", "30");
        Assert.InRange(Player.position.z, -4, -3.5f);
        Run("1 Fire2", "30");
        Assert.InRange(Player.position.z, -4, -3.5f);
        int shots = 0;
        Find<ClownHorn>("Camera").shot.AddListener(() => shots++);
        // Fire1 and Fire2 pressed together give one shot and no dash, so the player stays where
        // the first dash left it.
        Run("30", "1 Fire1,Fire2", "30");
        Assert.Equal(1, shots);
        Assert.InRange(Player.position.z, -4, -3.5f);
    }

    [Fact]
    public void DamageMovesTheBarHealsCapAtMaxFacesChangeAndDeathComesOnce()
    {
        Run("click Play");
        Healthbar hud = Find<Healthbar>("HUD");
        int deaths = 0;
        PlayerHealth.death.AddListener(() => deaths++);
        PlayerHealth.Damage(7);
        Assert.Equal(3, hud.slider.value);
        Assert.Equal("LowFace", hud.face.sprite.name);
        PlayerHealth.Damage(-20);
        Assert.Equal(10, hud.slider.value);
        PlayerHealth.Damage(9);
        Assert.Equal("VeryLowFace", hud.face.sprite.name);
        // Hits past zero and a heal afterwards must raise the death event only once and leave
        // health at 0.
        PlayerHealth.Damage(5);
        PlayerHealth.Damage(5);
        PlayerHealth.Damage(-5);
        Assert.Equal(1, deaths);
        Assert.Equal(0, PlayerHealth.GetCurrentHealth());
    }

    [Fact]
    public void UltimateChargesOnKillsThenHitsEnemiesNearbyAndHeals()
    {
        Run("click Play");
        PlayerUltimate ultimate = Player.GetComponent<PlayerUltimate>();
        Run("1 Q");
        Assert.Null(ultimate.book.lastTrigger);
        foreach (float x in new[] { -10, 0, 10 })
        {
            Spawn(new Vector3(x, 1, 30)).health.Damage(3);
        }
        Run("1");
        Assert.Equal("Show", ultimate.leftHand.lastTrigger);

        // The enemies sit at z 5, at (5, 1, 4) and at z 12. Q must drop the first two from 3 to 1,
        // leave the far one alone and heal the player from 5 to 7.
        Health near = Spawn(new Vector3(0, 1, 5)).health, aside = Spawn(new Vector3(5, 1, 4)).health, far = Spawn(new Vector3(0, 1, 12)).health;
        PlayerHealth.Damage(5);
        Run("1 Q");
        Assert.Equal("Open", ultimate.book.lastTrigger);
        Assert.Equal(new[] { 1f, 1f, 3f }, new[] { near.GetCurrentHealth(), aside.GetCurrentHealth(), far.GetCurrentHealth() });
        Assert.Equal(7, PlayerHealth.GetCurrentHealth());
        Run("110");
        Assert.Equal("Hide", ultimate.leftHand.lastTrigger);
        Assert.Equal("Close", ultimate.book.lastTrigger);
        // Killing the far enemy, at health 3, is a fresh kill that charges the ultimate again.
        far.Damage(3);
        Run("1");
        Assert.Equal("Show", ultimate.leftHand.lastTrigger);
    }
}
