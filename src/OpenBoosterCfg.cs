/// <summary>
/// Config wrapping the array of air models passed to its constructor.
/// </summary>
public class OpenBoosterCfg : BaseCfg {
	public AirModel[] airs;

	public OpenBoosterCfg(AirModel[] airs) {
		this.airs = airs;
	}
}
