/// <summary>
/// Contract of two parameterless callbacks, re_pooled and re_spawned, for pooled objects.
/// </summary>
public interface IPoolable { 
	void re_pooled();
	void re_spawned();
}
