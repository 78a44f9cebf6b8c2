/*
 * Plays the Game scene as a player: level setup from saved preferences, patrol points, arrests and
 * the win screen, rank gains, pause and lose states, the horse, the chase camera and the minimap.
 * Preferences go in Load's callback so they exist before the scene starts; Ads is read before and
 * after an action to count ad requests.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void LevelStartPlacesLevelAndLocationShowsRankAndPendingAd()
    {
        // Read before Load, because the ad is expected to be requested while the scene starts.
        int ads = Ads;
        Load("Game", () =>
        {
            PlayerPrefs.SetInt("levelCurrent", 2);
            PlayerPrefs.SetInt("currentRang", 1);
            PlayerPrefs.SetInt("neededAds", 1);
            PlayerPrefs.SetFloat("adsTime", 0);
        });
        Wait(0.1f);
        Assert.NotNull(Obj("Level2(Clone)"));
        Assert.NotNull(Obj("City(Clone)"));
        Assert.NotNull(Obj("Environment(Clone)"));
        Assert.Equal("CitySky", RenderSettings.skybox.name);
        // Rank 1 reads as Officer and level 2 needs two criminals; the pending ad is requested
        // once and neededAds cleared.
        Assert.Equal("Rank: Officer", Text("txtRank"));
        Assert.Equal("0/2 criminals", Text("txtCriminals"));
        Assert.Contains("Scene AdditionalNavMesh loaded", Debug.lines);
        Assert.Equal(ads + 1, Ads);
        Assert.Equal(0, PlayerPrefs.GetInt("neededAds"));
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Engine.Load("Menu");
        Assert.NotNull(Obj("ON"));
        NoErrors();
    }

    [Fact]
    public void PatrolPaysByDistanceAndArrestWinsTheLevel()
    {
        Load("Game");
        // 2.5 seconds of forward input pass PatrolPoint1, which turns off while PatrolPoint2
        // becomes the target of both the arrow and the map navigator.
        Axes(0, 1);
        Wait(2.5f);
        Axes(0, 0);
        Assert.False(Obj("PatrolPoint1").activeSelf);
        Assert.True(Obj("PatrolPoint2").activeSelf);
        Assert.Equal(Obj("PatrolPoint2").transform, Object.FindObjectOfType<ArrowBehaviour>().target);
        Assert.Equal(Obj("PatrolPoint2").transform, MapNavigator.Instance.Target);
        Assert.NotNull(Obj("PatrolParticles(Clone)"));
        CriminalBehaviour criminal = Object.FindObjectOfType<CriminalBehaviour>();
        Assert.NotNull(criminal);

        // Steps at most 300 frames until the label reads Arrest; then the camera's audio plays and
        // the arrow, red channel at 1, points at the criminal.
        for (int i = 0; i < 300 && Text("txtPatrol") != "Arrest"; i++) Engine.Step();
        Assert.Equal("Arrest", Text("txtPatrol"));
        Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1f, Object.FindObjectOfType<ArrowBehaviour>().color.r);
        Assert.Equal(criminal.transform, Object.FindObjectOfType<ArrowBehaviour>().target);

        // Chases the moving criminal to within 1.5 units, taking at most 20 seconds, before
        // attacking.
        Assert.True(DriveTo(() => criminal.transform.position, 1.5f, 20));
        Click("btnAttack");
        Wait(0.5f);
        Assert.False(criminal.enabled);
        Assert.False(criminal.transform.Find("Icon").gameObject.activeSelf);
        Assert.Equal("1/1 criminals", Text("txtCriminals"));
        Assert.Equal("Patrol", Text("txtPatrol"));
        Assert.Equal("58", Text("txtCoins"));

        // Two seconds after the arrest the win panel replaces the game panel, time stops, and 58
        // coins, three stars and rank 1 are saved.
        Wait(2);
        Assert.True(Obj("panelWin").activeSelf);
        Assert.False(Obj("panelGame").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("58", Text("txtEarned"));
        Assert.Equal(58, PlayerPrefs.GetInt("scores"));
        Assert.Equal(3, PlayerPrefs.GetInt("levelStars1"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentRang"));
        Assert.Equal("New rank achieved! Now you are a Officer!", Text("txtNewRank"));

        // Back in the menu level 2 shows its number, so winning level 1 opened it.
        Click("btnWinMenu");
        Assert.Equal("2", Obj("btnLevel2").transform.Find("Number").GetComponent<Text>().text);
        NoErrors();
    }

    [Fact]
    public void GameAfterTheMenuStartsTheFirstLevel()
    {
        Load("Menu");
        Engine.Load("Game");
        Engine.Step();
        Assert.NotNull(Obj("Level1(Clone)"));
        NoErrors();
    }

    [Fact]
    public void PatrolPointCountsOnce()
    {
        Load("Game");
        Axes(0, 1);
        Wait(2.5f);
        Axes(0, 0);
        int criminals = Object.FindObjectsOfType<CriminalBehaviour>().Length;
        // Passing the first point again changes nothing: the target stays PatrolPoint2, two points
        // remain and no criminal is added.
        LevelController.Instance.CheckPatrolPoint(Get<PatrolPoint>("PatrolPoint1"));
        Assert.Equal(Obj("PatrolPoint2").transform, LevelController.Instance.targetPoint.transform);
        Assert.Equal(2, LevelController.Instance.patrolPoints.Count);
        Wait(0.1f);
        Assert.Equal(criminals, Object.FindObjectsOfType<CriminalBehaviour>().Length);
    }

    [Fact]
    public void ArrestPaysByLevelAndWinsOnlyWhenEnoughAreArrested()
    {
        Load("Game", () => PlayerPrefs.SetInt("levelCurrent", 2));
        // On level 2 each arrest pays 60; one of two leaves the win panel shut, the second opens
        // it with 120 saved.
        LevelController.Instance.ArrestCriminal();
        Wait(3);
        Assert.Equal("60", Text("txtCoins"));
        Assert.Equal("1/2 criminals", Text("txtCriminals"));
        Assert.False(Obj("panelWin").activeSelf);
        LevelController.Instance.ArrestCriminal();
        Wait(3);
        Assert.True(Obj("panelWin").activeSelf);
        Assert.Equal(120, PlayerPrefs.GetInt("scores"));
    }

    [Fact]
    public void WinGainsAtMostOneRank()
    {
        Load("Game", () => PlayerPrefs.SetInt("totalCriminals", 5));
        // Win(100, 2) raises totalCriminals from 5 to 7 but the rank by one; a second Win adds one
        // more rank and scores reach 200.
        GameController.Instance.Win(100, 2);
        Assert.Equal(1, PlayerPrefs.GetInt("currentRang"));
        Assert.Equal(7, PlayerPrefs.GetInt("totalCriminals"));
        GameController.Instance.Win(100, 0);
        Assert.Equal(2, PlayerPrefs.GetInt("currentRang"));
        Assert.Equal(200, PlayerPrefs.GetInt("scores"));
    }

    [Fact]
    public void GameStatesShowTheirPanelAlone()
    {
        Load("Game");
        int ads = Ads;
        // Each state shows only its own panel, with timeScale 0 in pause and 1 in play. The first
        // two pauses request no ad, the third requests one.
        Click("btnPause");
        Assert.True(Obj("panelPause").activeSelf);
        Assert.False(Obj("panelGame").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Click("btnResume");
        Assert.True(Obj("panelGame").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Click("btnPause");
        Click("btnResume");
        Assert.Equal(ads, Ads);
        Click("btnPause");
        Assert.Equal(ads + 1, Ads);

        // Replaying from Lose brings back the game panel at normal speed.
        GameController.Instance.ChangeState("Lose");
        Assert.True(Obj("panelLose").activeSelf);
        Assert.False(Obj("panelPause").activeSelf);
        Click("btnLoseReplay");
        Engine.Step();
        Assert.True(Obj("panelGame").activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // NextLevel loads Level2 on the next frame; the pause menu button leads to the
        // MenuManager.
        GameController.Instance.NextLevel();
        Engine.Step();
        Assert.NotNull(Obj("Level2(Clone)"));
        Click("btnPause");
        Click("btnPauseMenu");
        Assert.NotNull(Obj("MenuManager"));
    }

    [Fact]
    public void DismountedHorseFollowsAndCanBeMountedAgain()
    {
        Load("Game");
        Transform horse = Object.FindObjectOfType<RideableBehaviour>().transform;
        // Dismounting unparents the horse, places the walking player at (2, 0, 0) and swaps
        // dismount for mount.
        Click("btnDismount");
        Assert.Null(horse.parent);
        Assert.Equal(new Vector3(2, 0, 0), Obj("Player").transform.position);
        Assert.Equal(PlayerState.Walk, PlayerBehaviour.Instance.currentState);
        Assert.True(Obj("btnMount").activeSelf);
        Assert.False(Obj("btnDismount").activeSelf);

        // Three seconds of walking draw the horse past z = 8; two seconds later mounting is still
        // offered.
        Axes(0, 1);
        Wait(3);
        Axes(0, 0);
        Assert.True(horse.position.z > 8);
        Wait(2);
        Assert.True(Obj("btnMount").activeSelf);
        // Mounting reparents the horse under Horses at the player's position and disables its
        // RideableBehaviour.
        Click("btnMount");
        Assert.Equal(PlayerState.Ride, PlayerBehaviour.Instance.currentState);
        Assert.Equal(Obj("Horses").transform, horse.parent);
        Assert.Equal(Obj("Player").transform.position, horse.position);
        Assert.False(horse.GetComponent<RideableBehaviour>().enabled);
        Assert.True(Obj("btnDismount").activeSelf);
    }

    [Fact]
    public void HorseJumpAddsUpwardSpeed()
    {
        Load("Game");
        Click("btnJump");
        Assert.Equal(6f, Get<Rigidbody>("Player").velocity.y);
        Assert.True(Get<Animator>("HorseModel0").GetBool("Jump"));
    }

    [Fact]
    public void ChaseCameraPullsInBeforeAWall()
    {
        Load("Game");
        Wait(1);
        // After a second the camera is about 3.83 units from (0, 0.7, 0), to one decimal; with the
        // player at z = -28 it stays ahead of z = -29.6.
        Assert.Equal(3.83f, Vector3.Distance(Obj("Main Camera").transform.position, new Vector3(0, 0.7f, 0)), 1);
        Obj("Player").transform.position = new Vector3(0, 0, -28);
        Wait(1);
        Assert.True(Obj("Main Camera").transform.position.z > -29.6f);
    }

    [Fact]
    public void MinimapFollowsHeadingAndPinsTheTargetIcon()
    {
        Load("Game");
        // The icon starts at (0, 0, 15) and, with the player at (0, 0, 10), sits exactly on the
        // point.
        Assert.Equal(new Vector3(0, 0, 15), Obj("PatrolPoint1").transform.Find("Icon").position);
        Axes(1, 0);
        Wait(0.5f);
        Axes(0, 0);
        // After turning, the map camera's yaw matches the player's to two decimals while it looks
        // straight down.
        Assert.Equal(Obj("Player").transform.eulerAngles.y, Obj("MapCamera").transform.eulerAngles.y, 2);
        Assert.Equal(90f, Obj("MapCamera").transform.eulerAngles.x, 2);
        Obj("Player").transform.position = new Vector3(0, 0, 10);
        Wait(0.1f);
        Assert.Equal(Obj("PatrolPoint1").transform.position, Obj("PatrolPoint1").transform.Find("Icon").position);
    }
}
