namespace SoldeVex.PriveBex.Business.PY.PayrollConfig
{
    // The payroll configuration an employee is run under (PayrollDataUser.PayrollConfiguration); PPh21 is the Indonesian income-tax setup.
    public enum PayrollConfig
    {
        PPh21
    }
}
