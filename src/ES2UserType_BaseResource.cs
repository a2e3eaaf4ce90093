/// <summary>
/// Serializes an ElementCollection as two Int32 values, Index then Amount. Read(reader) builds a
/// new instance and fills it through Read(reader, c), which must consume the values in that same
/// order.
/// </summary>
public class ES2UserType_BaseResource : ES2Type
{
	public ES2UserType_BaseResource() : base(typeof(ElementCollection))
	{}
	
	public override void Write(object obj, ES2Writer writer)
	{
	    ElementCollection data = (ElementCollection)obj;
		writer.Write<System.Int32>((data.Index));
		writer.Write<System.Int32>((data.Amount));
	}
	
	public override object Read(ES2Reader reader)
	{
		ElementCollection data = new ElementCollection();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
	    ElementCollection data = (ElementCollection)c;
		data.Index = reader.Read<System.Int32>();
		data.Amount = reader.Read<System.Int32>();
	}
}
