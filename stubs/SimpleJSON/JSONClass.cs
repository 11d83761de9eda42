// Stand-in for the SimpleJSON library's object node: the project only holds it in a field.
namespace SimpleJSON
{
	public class JSONClass
	{
	}
}
