/// <summary>
/// Config carrying one flag, detectStep, and nothing else.
/// </summary>
public class StepCfg : BaseCfg {
	public bool detectStep;
}
