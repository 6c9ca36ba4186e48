/// <summary>
/// Config that carries a single air model and nothing else.
/// </summary>
public class InfoCfg : BaseCfg {
	public AirModel air;

}
