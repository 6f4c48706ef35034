using System.Reflection;
using UnityEngine;

/**
 * Directly sets a value to the property or field name given.
 */
public class OTActionSet : OTAction
{
	protected object setValue;
	protected object value;
	private float duration;
	
	private FieldInfo field;
	private PropertyInfo prop;
	
	public OTActionSet(string name, object value) : base(name)
	{
		this.setValue = value;
	}
	
	protected override void Initialize()
	{
		base.Initialize();
		// The current value is read only to learn the target's type.
		if (owner != null)
		{
		    field = owner.GetType().GetField(name);
			if (field != null) // get the current value if it's available from the value passed in
				value = field.GetValue(owner);
			else 
			{
				prop = owner.GetType().GetProperty(name);
				if (prop != null) value = prop.GetValue(owner, null);
			}
		}
	}
	
	protected override bool Execute()
	{		
		// With no matching member, or a null current value, nothing is set.
		if (value == null) return true;
		// try setting setValue
		switch (value.GetType().Name.ToLower())
		{
			// Numbers are converted to the target's numeric type, so 3 sets a float field to 3f.
			// Other types pass as given, and SetValue throws if they don't match.
			case "single":
				setValue = System.Convert.ToSingle(setValue);
				break;
			case "double":
				setValue = System.Convert.ToDouble(setValue);
				break;
			case "int32":
				setValue = System.Convert.ToInt32(setValue);
				break;
		}
		// A field of that name wins over a property.
		if (field != null)
			field.SetValue(owner, setValue);
		else if (prop != null)
			prop.SetValue(owner, setValue, null);
		return true;
	}
}
