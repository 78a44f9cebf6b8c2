/*
 * Checks the Game scene's city: car spawning and waypoint following, spawner limits, brake zones,
 * yielding to the player, clearing far cars, police chases, pedestrians and the range-based
 * optimizer. Each test starts from Load, advances time with Wait or Engine.Step, and reads public
 * fields of the scene's components.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class CityTests
{
    /// <summary>
    /// Searches the scene anew on every call, so destroyed cars drop out of later counts.
    /// </summary>
    static Car[] Cars() { return Object.FindObjectsOfType<Car>(); }

    [Fact]
    public void TrafficSpawnsAroundThePlayerAndFollowsWaypoints()
    {
        Load("Game");
        Wait(0.1f);
        spawnbotonwp spawner = Object.FindObjectOfType<spawnbotonwp>();
        Assert.InRange(spawner.countbot, 1, spawner.maxbot);
        Car ringCar = Cars().First(c => c.name == "Car_player2");
        Assert.InRange(ringCar.transform.position.magnitude, 55f, 60.5f);

        Car car = Cars().First(c => !c.cop);
        Transform first = car.current_wp;
        // Steps at most 1000 frames and stops once current_wp changes.
        for (int i = 0; i < 1000 && car.current_wp == first; i++) Engine.Step();
        // The new target must come from the old waypoint's next_wps list, and right after the
        // switch the car is still over 5 units from it.
        Assert.Contains(car.current_wp, first.GetComponent<WP>().next_wps);
        Assert.Equal(12f, car.agent.speed);
        Assert.True(Vector3.Distance(car.transform.position, car.current_wp.position) > 5);
        NoErrors();
    }

    [Fact]
    public void SpawnersStopAtTheirLimits()
    {
        Load("Game");
        Wait(30);
        Res_Car ring = Object.FindObjectOfType<Res_Car>();
        spawnbotonwp spawner = Object.FindObjectOfType<spawnbotonwp>();
        // After 30 seconds the ring has exactly botMax Car_player2 cars and its botNum agrees;
        // Car_player1 cars stay between 1 and maxbot.
        Assert.Equal(ring.botMax, Cars().Count(c => c.name == "Car_player2"));
        Assert.Equal(ring.botMax, ring.botNum);
        Assert.InRange(Cars().Count(c => c.name == "Car_player1"), 1, spawner.maxbot);
    }

    [Fact]
    public void CarSlowsInBrakeZoneAndStopsForThePlayer()
    {
        Load("Game");
        Car car = Cars().First(c => !c.cop);
        car.transform.position = Obj("BrakeZone").transform.position;
        Wait(0.1f);
        Assert.True(car.inBrakeZone);
        // In the brake zone the speed is 6, half the 12 seen on open road.
        Assert.Equal(6f, car.agent.speed);

        // One unit from the origin the car leaves agent driving for a kinematic body with an
        // enabled obstacle; 20 units away all three switch back.
        car.transform.position = new Vector3(0, 0, 1);
        Engine.Step();
        Assert.False(car.agent.enabled);
        Assert.True(car.GetComponentInChildren<Rigidbody>().isKinematic);
        Assert.True(car.GetComponentInChildren<NavMeshObstacle>().enabled);
        car.transform.position = new Vector3(0, 0, -20);
        Engine.Step();
        Assert.True(car.agent.enabled);
        Assert.False(car.GetComponentInChildren<Rigidbody>().isKinematic);
        Assert.False(car.GetComponentInChildren<NavMeshObstacle>().enabled);
    }

    [Fact]
    public void FarCarsAreClearedAndTheirCountFreed()
    {
        Load("Game");
        spawnbotonwp spawner = Object.FindObjectOfType<spawnbotonwp>();
        Car car = Cars().First(c => c.name == "Car_player1");
        int count = spawner.countbot;
        car.agent.enabled = false;
        car.transform.position = new Vector3(500, 0, 0);
        // Steps at least once, then stops on the first frame whose count leaves remainder 1 modulo
        // 300; from frame 2 that is frame 301. The car must be gone and countbot back to its old
        // value with as many Car_player1 cars, so one has replaced it.
        do Engine.Step(); while (Time.frameCount % 300 != 1);
        Assert.True(car == null);
        Assert.Equal(count, spawner.countbot);
        Assert.Equal(count, Cars().Count(c => c.name == "Car_player1"));
    }

    [Fact]
    public void CopCarChasesWithSirenAndBlinkingLights()
    {
        Load("Game");
        // The Police prefab is placed 60 units out and gets the scene's Res_Car before any frame
        // runs.
        Car cop = Object.Instantiate(Resources.Load("Car/Police", typeof(GameObject)), new Vector3(0, 0, 60), Quaternion.identity) is GameObject go ? go.GetComponent<Car>() : null;
        cop.res_Car = Object.FindObjectOfType<Res_Car>();
        Wait(0.5f);
        Assert.True(cop.migalka_sound.isPlaying);
        // An areaMask of -1 has every bit set, so the chasing cop may use every navigation area.
        Assert.Equal(-1, cop.agent.areaMask);
        Assert.True(cop.transform.position.z < 55);
        bool red = false, blue = false;
        // Across 12 frames both a red-only and a blue-only state must appear.
        for (int i = 0; i < 12; i++) { Engine.Step(); red |= cop.migalka_red.activeSelf && !cop.migalka_blue.activeSelf; blue |= cop.migalka_blue.activeSelf && !cop.migalka_red.activeSelf; }
        Assert.True(red && blue);
        Wait(20);
        // Precision 1 rounds to one decimal, so after 20 seconds the cop holds 3.95 to 4.05 units
        // from the player.
        Assert.Equal(4f, Vector3.Distance(cop.transform.position, Obj("Player").transform.position), 1);
    }

    [Fact]
    public void AiCopChasesAndExplodesAfterThreeCarHits()
    {
        Load("Game");
        Ai_Car cop = Object.FindObjectOfType<Ai_Car>();
        cop.transform.position = new Vector3(0, 0, 20);
        Wait(1);
        Assert.True(cop.migalka_sound.isPlaying);
        Assert.NotEqual(cop.migalka_red.GetComponent<Light>().intensity, cop.migalka_blue.GetComponent<Light>().intensity);
        Assert.True(cop.transform.position.z < 20);

        // Two sedans dropped onto the cop leave its health at 30; a third destroys it and leaves
        // an Explosion clone.
        for (int i = 0; i < 2; i++) Object.Instantiate(Resources.Load("Car/Sedan", typeof(GameObject)), cop.transform.position, Quaternion.identity);
        Engine.Step();
        Assert.Equal(30, cop.health);
        Object.Instantiate(Resources.Load("Car/Sedan", typeof(GameObject)), cop.transform.position, Quaternion.identity);
        Engine.Step();
        Assert.True(cop == null);
        Assert.NotNull(Obj("Explosion(Clone)"));
    }

    [Fact]
    public void PedestriansFillUpToBotMaxWalkAndRunWhenTargeted()
    {
        Load("Game");
        Wait(8);
        Ai_Man[] people = Object.FindObjectsOfType<Ai_Man>();
        Assert.Equal(6, people.Length);
        Assert.All(people, p => Assert.Equal("ManPoint", p.curr_point.tag));
        Assert.Equal(people[0].curr_point.position, people[0].controller.destination);
        // Targeting a pedestrian raises its agent speed to 5 and animator speed to 0.6 and hides
        // ManPoint0's renderer.
        people[0].isPlayerTarget = true;
        Engine.Step();
        Assert.Equal(5f, people[0].controller.speed);
        Assert.Equal(0.6f, people[0].animator.GetFloat("speed"));
        Assert.False(Get<Renderer>("ManPoint0").enabled);
    }

    [Fact]
    public void FarPedestriansDespawnAndAreReplacedNearThePlayer()
    {
        Load("Game");
        Wait(8);
        Ai_Man[] first = Object.FindObjectsOfType<Ai_Man>();
        // Moving the player 300 units away clears every pedestrian within 0.1 seconds; 8 seconds
        // later six new ones exist and botNum is 6 again.
        Obj("Player").transform.position = new Vector3(0, 0, 300);
        Wait(0.1f);
        Assert.All(first, p => Assert.True(p == null));
        Wait(8);
        Ai_Man[] second = Object.FindObjectsOfType<Ai_Man>();
        Assert.Equal(6, second.Length);
        Assert.Equal(6, Object.FindObjectOfType<Res_Man>().botNum);
    }

    [Fact]
    public void OptimizerSwitchesObjectsBySquaredRange()
    {
        Load("Game");
        Wait(0.5f);
        Assert.True(Obj("Building1").activeSelf);
        Assert.False(Obj("Building2").activeSelf);
        Assert.False(Obj("Building7").activeSelf);
        // At (12, 0, 100) Building7 is in range and Building1 is not, the reverse of the start.
        Obj("Player").transform.position = new Vector3(12, 0, 100);
        Wait(0.5f);
        Assert.True(Obj("Building7").activeSelf);
        Assert.False(Obj("Building1").activeSelf);
    }
}
