/// <summary>
/// Plain data holder for one in-app product. initProduct copies its five arguments into the public
/// fields, keeping price_formatted as display text beside the numeric price.
/// </summary>
public class inAppProduct {

    public string id;
    public string title;
    public string description;
    public string price_formatted;
    public float price;
   


    public void initProduct(
	string _id,
	string _title, 
	string _des,
	string _price_formatted,
	float _price)
    {
        id = _id;
        title = _title;
        description = _des;
        price_formatted = _price_formatted;
        price = _price;  
    }
}
