// Scene animations: Rotate, Translate and Scale move what they hold over frames.
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SceneAnimationTests
	{
		[Fact]
		public void RotateTranslateAndScaleEndWhereTheirSettingsPutThem()
		{
			Engine.UnloadScene();
			Engine.BeginSceneLoad();
			Rotate rot = new GameObject("Rotating").AddComponent<Rotate>();
			rot.m_fAxisXRotationBySecond = 0.0f;
			rot.m_fAxisYRotationBySecond = 45.0f;
			rot.m_fAxisZRotationBySecond = 0.0f;
			Translate tr = new GameObject("Translating").AddComponent<Translate>();
			tr.transform.position = new Vector3(1.0f, 2.0f, 3.0f);
			tr.m_Translate_X = new TransformOpsValues(4.0f, 1.0f);
			tr.m_Translate_Y = new TransformOpsValues();
			tr.m_Translate_Z = new TransformOpsValues(-2.0f, 1.0f, false, true);
			Scale sc = new GameObject("Scaling").AddComponent<Scale>();
			sc.m_Scale_X = new TransformOpsValues(1.0f, 1.0f, false, true);
			sc.m_Scade_Y = new TransformOpsValues();
			sc.m_Scale_Z = new TransformOpsValues(1.0f, 1.0f);
			Engine.EndSceneLoad();

			for (int i = 0; i < 30; i++)
				Engine.Frame();
			// Half way of the back-and-forth Z translation and X scaling: at their far end.
			Assert.InRange(tr.transform.position.z, 0.9f, 1.1f);
			Assert.InRange(sc.transform.localScale.x, 1.9f, 2.1f);
			for (int i = 0; i < 60; i++)
				Engine.Frame();

			Assert.Equal(135.0f, rot.transform.eulerAngles.y, 1);
			Assert.Equal(0.0f, rot.transform.eulerAngles.x, 1);
			Assert.Equal(5.0f, tr.transform.position.x, 2);
			Assert.Equal(2.0f, tr.transform.position.y, 2);
			Assert.Equal(3.0f, tr.transform.position.z, 2);
			Assert.Equal(1.0f, sc.transform.localScale.x, 2);
			Assert.Equal(1.0f, sc.transform.localScale.y, 2);
			Assert.Equal(2.0f, sc.transform.localScale.z, 2);
		}

		// MovingBuilding, NuagesManager, Billboard, SkyCam and LineRendererFollow in the building scene.
		[Fact]
		public void TowerCloudsTreesSkyAndCableFollowTheCameraAndTheirTargets()
		{
			HostRun run = new HostRun("DrataNor_Diva");
			Transform trCam = HostRun.Find("BuildingCamera").transform, trTop = HostRun.Find("Tower_Top").transform;
			Transform trCloud = HostRun.Find("Nuage_0").transform, trSky = HostRun.Find("SkyCam").transform, trCraneTop = HostRun.Find("Crane_Top").transform;
			LineRenderer lr = HostRun.Find("Crane_Cable").GetComponent<LineRenderer>();
			Vector3 vCloud = trCloud.position, vCable = lr.GetPosition(0);
			// Over 150 m away the tower's top is raised by its whole 10 m; zoom 3 brings the camera nearer: lower by the
			// distance, down at 60 m
			Assert.Equal(10.0f, trTop.localPosition.y, 2);
			run.Run("ui ZoomButton(Clone)#2", "wait 6");
			float fDist = Vector3.Distance(trCam.position, HostRun.Find("Tower").transform.position);
			Assert.InRange(fDist, 61.0f, 149.0f);
			Assert.Equal(10.0f * (fDist - 60.0f) / 90.0f, trTop.localPosition.y, 2);

			// The sky turns 0.4 degree a second about the camera's heading, at the camera's pitch
			float fYaw = trSky.eulerAngles.y - trCam.eulerAngles.y;
			run.Run("wait 5");
			Assert.Equal(2.0f, (trSky.eulerAngles.y - trCam.eulerAngles.y - fYaw + 540.0f) % 360.0f - 180.0f, 1);
			Assert.Equal(trCam.eulerAngles.x, trSky.eulerAngles.x, 1);

			// The clouds drift slowly in x and z (at most a millimetre a frame on each)
			Vector3 vDrift = trCloud.position - vCloud;
			Assert.Equal(0.0f, vDrift.y, 3);
			Assert.InRange(new Vector2(vDrift.x, vDrift.z).magnitude, 0.001f, 0.5f);

			// Billboard trees (planes: their up axis) face the camera across the ground
			Transform trTree = HostRun.Find("Tree_Sprite_0").transform;
			Vector3 vToCam = trCam.position - trTree.position;
			vToCam.y = 0.0f;
			Assert.InRange(Vector3.Angle(trTree.up, vToCam), 0.0f, 1.0f);

			// The crane's cable follows the turning jib's end and the hook going up and down
			Assert.True(Vector3.Distance(vCable, trCraneTop.position) > 1.0f);
			Assert.Equal(0.0f, Vector3.Distance(trCraneTop.position, lr.GetPosition(0)), 3);
			Assert.Equal(0.0f, Vector3.Distance(HostRun.Find("Crane_Hook").transform.position, lr.GetPosition(1)), 3);
		}
	}
}
