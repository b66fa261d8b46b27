// Stand-in for Super Text Mesh's STMTextContainer: the text handed to OnPreParse handlers, which
// may change it before it is laid out.
public class STMTextContainer
{
    public string text;
    public STMTextContainer(string text) { this.text = text; }
}
