using System.Reflection;
using UnityEngine;

/**
 * Adds a value to a property or field on an object.
 * Supports integer, float, double, and either Vector2, Vector3 or Color.  
 * The type matching is inferred from the type of the current value of the field or property.
 */
public class OTActionAdd : OTAction
{
	protected object addValue;
	protected object value;
	private float duration;
	
	private FieldInfo field;
	private PropertyInfo prop;
	
	public OTActionAdd(string name, object value) : base(name)
	{
		this.addValue = value;
	}
	
	protected override void Initialize()
	{
		base.Initialize();
		// if the owner contains a matching field → store it.  
		// else if it contains a matching property → store it.
		if (owner != null)
		{
			// Public fields take precedence. A property is used only when no field has that name.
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
		// With no matching member, or a null current value, nothing changes.
		if (value == null) return true;
		// try setting set the addValue var to the opropriate type (base)
		switch (value.GetType().Name.ToLower())
		{
			// Numeric addends are converted to the target's type, so an int 2 on a float field
			// becomes 2f. Vector and Color addends must already be that type or the cast throws.
			case "single":
				addValue = System.Convert.ToSingle(addValue);
				break;
			case "double":
				addValue = System.Convert.ToDouble(addValue);
				break;
			case "int32":
				addValue = System.Convert.ToInt32(addValue);
				break;
		}
		// add depending on the original value
		switch (value.GetType().Name.ToLower())
		{	
			case "single":
				// Adds to the value captured in Initialize, not a fresh read. Starting at 10 and
				// adding 5 twice gives 15, then 20, overwriting any change made in between.
				value = (float)value + (float)addValue;
				break;
			case "double":
				value = (double)value + (double)addValue;
				break;			
			case "int32":
				value = (int)value + (int)addValue;
				break;
			case "vector2":
				value = (Vector2)value + (Vector2)addValue;
				break;
			case "vector3":
				value = (Vector3)value + (Vector3)addValue;
				break;
			case "color":
				// Channels are summed without clamping and can exceed 1.
				value = new Color(
						 ((Color)value).r + ((Color)addValue).r, 
						 ((Color)value).g + ((Color)addValue).g, 
						 ((Color)value).b + ((Color)addValue).b,
						 ((Color)value).a + ((Color)addValue).a);
				break;
		}
		
		// Types not listed above are written back unchanged.
		if (field != null)
			field.SetValue(owner, value);
		else if (prop != null)
			prop.SetValue(owner, value, null);
		
		return true;

	}
}
