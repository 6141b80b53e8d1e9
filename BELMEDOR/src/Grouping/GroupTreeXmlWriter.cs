namespace BELMEDOR.Grouping
{
    // See XmlGroupWriter.cs
}
