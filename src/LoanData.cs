/*
 * One row of the monthly loan schedule: its calendar year and month, the principal and interest
 * paid that month, and the balance left after it.
 */
namespace obbevan
{
    public class LoanData
    {
        public LoanData(int year, int month, decimal principal, decimal interest, decimal balance)
        {
            this.Year = year;
            this.Month = month;
            this.Principal = principal;
            this.Interest = interest;
            this.Balance = balance;
        }
        public int Year { get; set; }
        public int Month { get; set; }
        public decimal Principal { get; set; }
        public decimal Interest { get; set; }
        public decimal Balance { get; set; }
    }
}
