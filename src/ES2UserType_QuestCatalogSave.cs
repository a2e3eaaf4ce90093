/// <summary>
/// Persists a QuestCatalogSave as the Int32 LastFinishedQuest followed by the DateTime
/// TimeFinished, a type that also has a serializer registered in ES2Init. Read takes both back in
/// that order.
/// </summary>
public class ES2UserType_QuestCatalogSave : ES2Type
{
	public ES2UserType_QuestCatalogSave() : base(typeof(QuestCatalogSave))
	{}
	
	public override void Write(object obj, ES2Writer writer)
	{
	    QuestCatalogSave data = (QuestCatalogSave)obj;
		writer.Write<System.Int32>((data.LastFinishedQuest));
		writer.Write<System.DateTime>((data.TimeFinished));
	}
	
	public override object Read(ES2Reader reader)
	{
		QuestCatalogSave data = new QuestCatalogSave();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
	    QuestCatalogSave data = (QuestCatalogSave)c;
		data.LastFinishedQuest = reader.Read<System.Int32>();
		data.TimeFinished = reader.Read<System.DateTime>();
	}
}
