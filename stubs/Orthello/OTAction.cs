// Stand-in for the Orthello 2D plugin: OTAction, a named action that, run on an owner, initializes
// once for that owner and then executes.
public class OTAction
{
	protected object owner;
	protected string name;

	public OTAction(string name)
	{
		this.name = name;
	}

	protected virtual void Initialize()
	{
	}

	// True when the action has finished.
	protected virtual bool Execute()
	{
		return true;
	}

	public bool Run(object owner)
	{
		if (this.owner != owner)
		{
			this.owner = owner;
			Initialize();
		}
		return Execute();
	}
}
