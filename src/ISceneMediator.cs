/// <summary>
/// The scene mediators: each lays its screen out again when the orientation changes.
/// </summary>
public interface ISceneMediator {
	void ChangeOrientation();
}
