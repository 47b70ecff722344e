/// <summary>
/// Something that can be crashed into and must stop for a while.
/// </summary>
public interface ICrashable
{
	void Crash();
}
