/*
 * Checks the Test scene's scripted behaviour frame by frame: the test camera picking and replacing
 * a car, the fly camera gliding between targets, and the car changer platform. Each test starts
 * with Fresh and advances time with waits, so the asserted values depend on the frame counts
 * given.
 */
using UnityEngine;
using Xunit;
using static Play;

public class TestSceneTests
{
    [Fact]
    public void TestCameraFollowsARandomCarAndTakesAnotherWhenItIsDestroyed()
    {
        Fresh("Test");
        // Two frames give the test camera time to choose a car and pass it to the car camera.
        Run("wait 2");
        var testCamera = Get<TestCamera>("MainCamera");
        Transform car = testCamera.playerCar;
        Assert.Equal("Player", car.tag);
        Assert.Same(car, Get<RCCCarCamera>("MainCamera").playerCar);
        Assert.Equal(car.position.y + 2f, Obj("MainCamera").transform.position.y, 3);
        // At a forward speed of 25 the field of view is expected to settle at exactly 60.
        Run($"set {car.name} Rigidbody.velocity 0,0,25", "wait");
        Assert.Equal(60f, Get<Camera>("MainCamera").fieldOfView, 3);
        Run("key space", "wait");
        Assert.Equal(5f, car.position.y, 3);
        GameObject oldArrow = Obj("PlayerArrow");
        // For 240 frames no car is held. About 20 frames later a new one is chosen and the health
        // bar, car camera and player arrow are rewired to it. The old arrow is destroyed.
        Run($"destroy {car.name}", "wait 240");
        Assert.False(testCamera.playerCar);
        Run("wait 20");
        Assert.True(testCamera.playerCar);
        Assert.Same(Get<UnityEngine.UI.Scrollbar>("HealthBar"), testCamera.playerCar.GetComponent<RCCCarControllerV2>().HealthBar);
        Assert.Same(testCamera.playerCar, Get<RCCCarCamera>("MainCamera").playerCar);
        Assert.Equal(testCamera.playerCar.position.x, Obj("PlayerArrow").transform.position.x, 3);
        Assert.False(oldArrow);
        // Escape leaves the Test scene for Menu.
        Run("key escape", "wait");
        Assert.Equal("Menu", StandInEngine.SceneName);
    }

    [Fact]
    public void CameraMoveGlidesAlongItsTargetsAndSwitchesItsLightsOff()
    {
        Fresh("Test");
        Run("wait 20");
        Transform camera = Obj("FlyCamera").transform;
        Assert.True(Get<CameraMove>("FlyCamera").startMoving);
        Assert.True(Get<Light>("Lamp").enabled);
        // After 200 more frames the camera reaches the second target's pose, stops moving and
        // switches the lamp off.
        Run("wait 200");
        Assert.True(Vector3.Distance(camera.position, new Vector3(5, 6, -10)) < 0.1f);
        Assert.Equal(new Vector3(20, 30, 0), camera.eulerAngles, new VectorNear());
        Assert.False(Get<CameraMove>("FlyCamera").startMoving);
        Assert.False(Get<Light>("Lamp").enabled);

        // Starting at the first target's rotation, then turning down to the second's.
        Fresh("Test");
        camera = Obj("FlyCamera").transform;
        // Setting the rotations before any wait makes both the start and end rotations known.
        camera.rotation = Quaternion.Euler(10, 0, 0);
        Obj("CameraTarget2").transform.rotation = Quaternion.Euler(0, 30, 0);
        Run("wait 300");
        Assert.True(Vector3.Distance(camera.position, new Vector3(5, 6, -10)) < 0.1f);
        Assert.Equal(new Vector3(0, 30, 0), camera.eulerAngles, new VectorNear());
        Assert.False(Get<Light>("Lamp").enabled);

        // One target whose rotation the camera already has.
        Fresh("Test");
        Run("set FlyCamera CameraMove.OneTarget true");
        Obj("FlyCamera").transform.rotation = Quaternion.Euler(20, 30, 0);
        Run("wait 300");
        // The position must match exactly because only one target is used.
        Assert.Equal(new Vector3(5, 6, -10), Obj("FlyCamera").transform.position);
        Assert.False(Get<Light>("Lamp").enabled);
    }

    [Fact]
    public void ChangeCarSlidesDownWrapsAndStopsAtRestHeight()
    {
        Fresh("Test");
        // After 10 frames the platform is down at -3 with the car 0.6 above it. After 30 more the
        // flag is cleared and both have returned to rest height.
        Run("set CarChanger ChangeCar.ChangeButton true", "wait 10");
        Assert.Equal(-3f, Obj("ChangerPlatform").transform.position.y, 3);
        Assert.Equal(-2.4f, Obj("ChangerCar").transform.position.y, 3);
        Run("wait 30");
        Assert.False(Get<ChangeCar>("CarChanger").ChangeButton);
        Assert.Equal(0f, Obj("ChangerPlatform").transform.position.y, 3);
        Assert.Equal(0.6f, Obj("ChangerCar").transform.position.y, 3);
    }
}
