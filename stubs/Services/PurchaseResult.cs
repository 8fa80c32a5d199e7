// Stand-in for the store plugin's purchase answer (the store cannot be reached here).
public class PurchaseResult
{
    public bool success;
}
