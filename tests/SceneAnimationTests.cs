// Job 19, scene animations: Rotate, Translate and Scale move what they hold over frames.
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SceneAnimationTests
	{
		[Fact]
		public void RotateTranslateAndScaleEndWhereTheirSettingsPutThem()
		{
			Engine.UnloadScene(true);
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
			sc.m_Scale_Z = new TransformOpsValues();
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
		}
	}
}
