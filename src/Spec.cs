//NOTE: a product's name and price, as the purchase dialog shows them
public class Spec
{
	public string name;
	public double price;

	public Spec(string name, double price)
	{
		this.name = name;
		this.price = price;
	}
}
