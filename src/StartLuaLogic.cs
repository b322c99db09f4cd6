/*
 * Final startup step: it finishes its task at once, then half a second later tells GameManager
 * that resource initialisation is done.
 */
using System.Collections;

using UnityEngine;

public class StartLuaLogic : StartupTask
{
	public StartLuaLogic(GameStartupWorkflow workflow, string task_name, int power)
		: base(workflow, task_name, power)
	{
	}

	public override void Tick()
	{
	}

	public override void Start()
	{
		// Finishing first lets the workflow move on before the delayed call runs.
		workflow.OnTaskFinish(this, false);

		workflow.gm.StartCoroutine(Delay());
    }

	IEnumerator Delay()
    {
		yield return new WaitForSeconds(.5f);
		workflow.gm.OnResInitFinish();
	}
}
