/*
 * Holds small predicate, projection and join classes nested in PY. Each class keeps the values a
 * LINQ query needs in public fields, and those fields must be set before its methods run. The
 * filters compare wage-type codes, currencies, day flags and date or month strings held in
 * dictionary rows or contract objects. The join helpers ignore their argument and return a whole
 * list, so every input can be paired with every candidate. The converters build
 * PY_Contract.WageType objects from configuration rows or merged pairs. Dates are strings ordered
 * with CompareTo, so they sort as dates only when both sides share one fixed-width, year-first
 * layout.
 */
using System;
using System.Linq;

namespace SoldeVex.PriveBex.Business.PY
{
    public partial class PY
    {
        private sealed partial class  SeveranceTaxScope  
        {
       /// <summary>
       /// Builds the severance-tax wage type from one configuration row. Rate and Amount both take
       /// taxPesangonAmount as it stands when this runs, and the dates come from the current
       /// period. Valuation must be non-empty, because its first character becomes Flag. Blank
       /// MinAmount or MaxAmount becomes 0, but a blank Percentage or WTGeneratedPercentage makes
       /// Convert.ToDecimal throw FormatException.
       /// </summary>
       internal  PY_Contract.WageType  ToSeveranceTaxWageType(System.Collections.Generic.Dictionary < string, object >  y  )
 {
 // Every key read from y must exist, or the indexer throws KeyNotFoundException. Every value must
 // be non-null, because each one is turned to text with ToString. Valuation feeds two places: Flag
 // gets its first character and Configuration.Valuation gets the whole string, so a Valuation of
 // "I1" gives Flag "I". Number is fixed at 1. The remaining Configuration fields are copied from y
 // as text, apart from the four that are parsed to decimal.
 return       new         PY_Contract.WageType{
                        Code =  y ["WageTypeDefinition"]. ToString(),
                        Description =  y ["WTDefinitionDesc"]. ToString(),
                        Flag =  y ["Valuation"]. ToString ()[0].ToString(),
                        Number = 1,
                        Rate =  taxPesangonAmount,
                        Amount =  taxPesangonAmount,
                        StartDate = period.stStartPeriod,
                        EndDate = period.stEndPeriod,
                        Configuration = new PY_Contract.PHRPYCU0300
                        {
                            StartDate = y ["StartDate"]. ToString(),
                            EndDate =  y ["EndDate"]. ToString(),
                            WageTypeDefinition =  y ["WageTypeDefinition"]. ToString(),
                            WTDefinitionDesc =  y ["WTDefinitionDesc"]. ToString(),
                            CalculationDescription = y ["CalculationDescription"].ToString(),
                            Sequence = y ["Sequence"].ToString(),
                            GrossupSequence = y ["GrossupSequence"].ToString(),
                            WageGroup = y ["WageGroup"].ToString(),
                            Type = y ["Type"].ToString(),
                            Regular = y ["Regular"].ToString(),
                            Taxable = y ["Taxable"].ToString(),
                            PreTax = y ["PreTax"].ToString(),
                            Valuation = y ["Valuation"].ToString(),
                            Overwrite = y ["Overwrite"].ToString(),
                            IsPesangon = y ["IsPesangon"].ToString(),
                            Base = y ["Base"].ToString(),
                            Percentage = Convert.ToDecimal (y ["Percentage"].ToString()),
                            MinAmount = Convert.ToDecimal ( string.IsNullOrEmpty(y ["MinAmount"].ToString()) ? "0" : y ["MinAmount"].ToString()),
                            MaxAmount = Convert.ToDecimal (string.IsNullOrEmpty(y ["MaxAmount"].ToString()) ? "0" : y ["MaxAmount"].ToString()),
                            AmountRangeMsgType = y ["AmountRangeMsgType"].ToString(),
                            TaxSubsidy = y ["TaxSubsidy"].ToString(),
                            Prorate1 = y ["Prorate1"].ToString(),
                            Prorate2 = y ["Prorate2"].ToString(),
                            Prorate3 = y ["Prorate3"].ToString(),
                            ProrateType = y ["ProrateType"].ToString(),
                            ProrateMethod = y ["ProrateMethod"].ToString(),
                            DebitAcc = y ["DebitAcc"].ToString(),
                            CreditAcc = y ["CreditAcc"].ToString(),
                            BudgetAcc = y ["BudgetAcc"].ToString(),
                            IncludeToBudget = y ["IncludeToBudget"].ToString(),
                            IncludeToVacancyBudget = y ["IncludeToVacancyBudget"].ToString(),
                            SPTNo = y ["SPTNo"].ToString(),
                            RecapNo = y ["RecapNo"].ToString(),
                            IsActive = y ["IsActive"].ToString(),
                            Deduction = y ["Deduction"].ToString(),
                            DeductionPercentage = y ["DeductionPercentage"].ToString(),
                            WageTypeGenerated = y ["WageTypeGenerated"].ToString(),
                            WTGeneratedPercentage = Convert.ToDecimal (y ["WTGeneratedPercentage"].ToString()),
                            WageTypeForeign = y ["WageTypeForeign"].ToString(),
                            WTForeignConvType = y ["WTForeignConvType"].ToString(),
                            Notes = y ["Notes"].ToString(),
                            CreateBy = y ["CreateBy"].ToString(),
                            CreateDate = y ["CreateDate"].ToString(),
                            ChangeBy = y ["ChangeBy"].ToString(),
                            ChangeDate = y ["ChangeDate"].ToString()
                        }
                    } ;
 }
        
      }        
        /// <summary>
        /// A predicate that finds the wage type named as the deduction of another wage type,
        /// potongan.
        /// </summary>
        private sealed class   DeductionFilter   
        {  
       public   PrevPayMonthScope  prevPayMonthScope;
            
       public     PeriodScope  periodScope  ;
        
       /// <summary>
       /// Must be set before IsDeductionSource runs, with a non-null Configuration. Its
       /// Configuration.Deduction holds the code being looked for.
       /// </summary>
       public     PY_Contract.WageType  potongan  ;
         public DeductionFilter        (    )
        {
         
        }

       /// <summary>
       /// Uses ordinal, case-sensitive string equality. A null Deduction matches only a wage type
       /// whose Code is also null.
       /// </summary>
       internal  bool  IsDeductionSource(PY_Contract.WageType x)
 {
 return       x.Code == potongan.Configuration.Deduction;
 }
      }      

/// <summary>
/// Matches either a WageType object or a raw configuration row against the single code held in
/// item.
/// </summary>
private sealed class  WageTypeCodeFilter  
     {
       public     PrevPayMonthScope  prevPayMonthScope  ;
            
       public     PeriodScope  periodScope  ;
        
       public     string  item  ;
         public WageTypeCodeFilter        (    )
        {
         
        }
       /// <summary>
       /// True when Code equals item exactly. Case and trailing spaces count.
       /// </summary>
       internal  bool  MatchesWageType(PY_Contract.WageType x)
 {
 return       x.Code == item;
 }
       /// <summary>
       /// A row without a WageTypeDefinition key throws KeyNotFoundException, and a null value
       /// throws NullReferenceException; neither case returns false.
       /// </summary>
       internal  bool  MatchesConfiguration(System.Collections.Generic.Dictionary < string, object >  x  )
 {
 return       x ["WageTypeDefinition"]. ToString() == item;
 }
    }
/// <summary>
/// Behaves exactly like WageTypeCodeFilter: both predicates compare against item with the same key,
/// the same equality and the same failure on missing or null values.
/// </summary>
private sealed class  WageTypeCodeFilter2  
     {
       public    PrevPayMonthScope  prevPayMonthScope  ;
            
       public     PeriodScope  periodScope  ;
        
       public     string  item  ;
         public WageTypeCodeFilter2        (    )
        {
         
        }
       internal  bool  MatchesWageType(PY_Contract.WageType x)
 {
 return       x.Code == item;
 }
       internal  bool  MatchesConfiguration(System.Collections.Generic.Dictionary < string, object >  x  )
 {
 return       x ["WageTypeDefinition"]. ToString() == item;
 }
    } 

/// <summary>
/// Selects cumulation records of one wage type, item, up to and including the previous pay month
/// held in prevPayMonthScope.
/// </summary>
private sealed class  PreviousCumulationFilter  
     {
       public     PrevPayMonthScope  prevPayMonthScope  ;
            
       public     PeriodScope  periodScope  ;
        
       public     PY_Contract.WageType  item  ;
         public PreviousCumulationFilter        (    )
        {
         
        }
       /// <summary>
       /// Negating CompareTo &gt; 0 makes the bound inclusive. With prevPayMonth "04", months "01"
       /// to "04" pass and "05" fails. The comparison is textual, so both sides need the same
       /// zero-padded width; an unpadded "4" would sort after "04" and fail.
       /// </summary>
       internal  bool  IsUpToPreviousMonth(PY_Contract.PHRPYTR0301CUM x)
 {
 return       x.WageType == item.Code && !(x.PayPeriodMonth.CompareTo(prevPayMonthScope.prevPayMonth) > 0);
 }
    } 
    
/// <summary>
/// The same cumulation filters as PreviousCumulationFilter, but keyed on a configuration object's
/// WageTypeDefinition rather than a WageType's Code.
/// </summary>
private sealed class  ConfigurationCumulationFilter  
     {
       public     PrevPayMonthScope  prevPayMonthScope  ;
            
       public     PeriodScope  periodScope  ;
        
       public     PY_Contract.PHRPYCU0300  item  ;
         public ConfigurationCumulationFilter        (    )
        {
         
        }
       /// <summary>
       /// periodPay and periodRun must each be at least six characters long, because Substring(4,
       /// 2) takes positions 4 and 5 and throws ArgumentOutOfRangeException on anything shorter.
       /// For periodPay "202403" and periodRun "202403", only records with PayPeriodMonth "03" and
       /// RunPeriodMonth "03" pass. Only the months are compared, so the year in either period
       /// plays no part here.
       /// </summary>
       internal  bool  IsCurrentRun(PY_Contract.PHRPYTR0301CUM x)
 {
 return       x.WageType == item.WageTypeDefinition && x.PayPeriodMonth == periodScope.periodPay.Substring(4, 2) && x.RunPeriodMonth == periodScope.periodRun.Substring(4, 2);
 }
       /// <summary>
       /// An inclusive test for months up to the previous pay month, matching
       /// PreviousCumulationFilter.IsUpToPreviousMonth apart from where the wage type code comes
       /// from.
       /// </summary>
       internal  bool  IsUpToPreviousMonth(PY_Contract.PHRPYTR0301CUM x)
 {
 return       x.WageType == item.WageTypeDefinition && !(x.PayPeriodMonth.CompareTo(prevPayMonthScope.prevPayMonth) > 0);
 }
    } 
    
/// <summary>
/// Looks for transaction records of one wage type that belong to the current pay month but to an
/// earlier run month.
/// </summary>
private sealed class  EarlierRunFilter  
     {
       public     PrevPayMonthScope  prevPayMonthScope ;
            
       public     PeriodScope  periodScope  ;
        
       public     PY_Contract.WageType  item  ;
         public EarlierRunFilter        (    )
        {
         
        }
       /// <summary>
       /// Take periodPay "202405" and periodRun "202407": the pay month is "05" and the run month
       /// is "07". A record with PayPeriodMonth "05" and RunPeriodMonth "06" passes. A record with
       /// RunPeriodMonth "07" fails, because the current run is excluded by the strict &lt; 0. Both
       /// period strings need at least six characters.
       /// </summary>
       internal  bool  IsEarlierRunInPayMonth(PY_Contract.PHRPYTR0301 x)
 {
 return       x.WageType == item.Code && x.PayPeriodMonth == periodScope.periodPay.Substring(4, 2) && x.RunPeriodMonth.CompareTo(periodScope.periodRun.Substring(4, 2)) < 0;
 }
       /// <summary>
       /// Matches on Code alone, with no date or run test, unlike IsEarlierRunInPayMonth.
       /// </summary>
       internal  bool  MatchesWageType(PY_Contract.WageType x)
 {
 return       x.Code == item.Code;
 }
    } 

/// <summary>
/// Mirrors EarlierRunFilter for a configuration object. The wage type identity comes from
/// item.WageTypeDefinition, and the same month arithmetic and length requirement apply.
/// </summary>
private sealed class  ConfigurationEarlierRunFilter  
     {
       public     PrevPayMonthScope  prevPayMonthScope  ;
            
       public     PeriodScope  periodScope  ;
        
       public     PY_Contract.PHRPYCU0300  item  ;
         public ConfigurationEarlierRunFilter        (    )
        {
         
        }
       /// <summary>
       /// The same pay-month equality and strict earlier-run comparison as
       /// EarlierRunFilter.IsEarlierRunInPayMonth, with the same six-character minimum on both
       /// period strings.
       /// </summary>
       internal  bool  IsEarlierRunInPayMonth(PY_Contract.PHRPYTR0301 x)
 {
 return       x.WageType == item.WageTypeDefinition && x.PayPeriodMonth == periodScope.periodPay.Substring(4, 2) && x.RunPeriodMonth.CompareTo(periodScope.periodRun.Substring(4, 2)) < 0;
 }
       internal  bool  MatchesWageType(PY_Contract.WageType x)
 {
 return       x.Code == item.WageTypeDefinition;
 }
    } 
    
/// <summary>
/// Holds the lookup key for an exchange-rate row. All four fields are compared as text, with no
/// parsing of dates or currency codes.
/// </summary>
private sealed class  ExchangeRateFilter  
     {  
       public     string  convRateType  ;
            
       public     string  currFrom  ;
            
       public     string  currTo  ;
            
       public     string  date_rate  ;
         public ExchangeRateFilter        (    )
        {
         
        }
       /// <summary>
       /// CompareTo(...) == 0 uses the current culture's comparison, unlike the ordinal == used
       /// elsewhere in this file. The direction is fixed: currFrom must equal Currency1 and currTo
       /// must equal Currency2, so a row stored the other way round does not match. A null field
       /// makes CompareTo return a positive value, and the row fails.
       /// </summary>
       internal  bool  MatchesConversion(System.Collections.Generic.Dictionary < string, object >  x  )
 {
 return       x ["ConvertionType"]. ToString().CompareTo(convRateType) == 0 && x ["Currency1"]. ToString().CompareTo(currFrom) == 0 && x ["Currency2"]. ToString().CompareTo(currTo) == 0;
 }
       /// <summary>
       /// An exact textual match on DateRate. A rate stored under any other day, even one day
       /// earlier, is not found by this predicate.
       /// </summary>
       internal  bool  MatchesDate(System.Collections.Generic.Dictionary < string, object >  x  )
 {
 return       x ["DateRate"]. ToString().CompareTo(date_rate) == 0;
 }
      }

/// <summary>
/// Selects rows for one employee, and wage-type rows, whose StartDate to EndDate range overlaps the
/// inclusive window from startPeriod to endPeriod.
/// </summary>
private sealed class  EmployeePeriodFilter  
     {  
       public     PY  payroll  ;
            
       public     string  emp_id  ;
            
       public     string  startPeriod  ;
            
       public     string  endPeriod  ;
         public EmployeePeriodFilter        (    )
        {
         
        }
       /// <summary>
       /// The nested Func is built and called at once, so the result is simply the outcome of the
       /// if chain. An EmployeeID mismatch returns false; otherwise the overlap is decided in three
       /// cases.
       /// </summary>
       internal  bool  IsEmployeeInPeriod(System.Collections.Generic.Dictionary < string, object >  row  )
 {
 return       new    Func < bool > (() =>
         {
            if (row ["EmployeeID"]. ToString() == emp_id)
            {
                // First case: when the row covers startPeriod, meaning StartDate <= startPeriod <=
                // EndDate, this test is false and the else branch returns true.
                if (row ["StartDate"]. ToString().CompareTo(startPeriod) > 0 || row ["EndDate"]. ToString().CompareTo(startPeriod) < 0)
                {
                    // Second case: the row covers endPeriod. For a period from 20240101 to
                    // 20240131, a row from 20240115 to 20240220 fails the first case but covers
                    // the end, so it passes.
                    if (row ["StartDate"]. ToString().CompareTo(endPeriod) > 0 || row ["EndDate"]. ToString().CompareTo(endPeriod) < 0)
                    {
                        // Third case: the row lies wholly inside the period. A row from 20240105
                        // to 20240120 passes here. A row from 20240201 to 20240228 fails all three
                        // cases, so the result is false.
                        return row ["StartDate"]. ToString().CompareTo( startPeriod) >= 0 && !( row ["EndDate"]. ToString().CompareTo(endPeriod) > 0);
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        })();
 }
       /// <summary>
       /// Requires pair.x.Code to equal the row's WageTypeDefinition, and then the row must cover
       /// startPeriod or cover endPeriod, both inclusive. There is no third case for a row lying
       /// wholly inside the period. So for a period from 20240101 to 20240131, a row from 20240105
       /// to 20240120 yields false here, while IsEmployeeInPeriod would return true.
       /// </summary>
       internal  bool  IsConfiguredInPeriod(ValuePair < PY_Contract.WageTypeDecrypt, System.Collections.Generic.Dictionary < string, object >  >  pair  )
 {
 return       pair.x.Code == pair.y ["WageTypeDefinition"]. ToString() && (!(pair.y ["StartDate"]. ToString().CompareTo(startPeriod) > 0 || pair.y ["EndDate"]. ToString().CompareTo(startPeriod) < 0) || (pair.y ["StartDate"]. ToString().CompareTo(endPeriod) <= 0 && !(pair.y ["EndDate"]. ToString().CompareTo(endPeriod) < 0)));
 }
      }    
    
/// <summary>
/// Finds the foreign counterpart of wt, either as a raw configuration row or as a WageType. wt and
/// its Configuration must both be non-null.
/// </summary>
private sealed class  ForeignWageTypeFilter  
     {  
      public    PY_Contract.WageType  wt  ;
         public ForeignWageTypeFilter        (    )
        {
         
        }
       /// <summary>
       /// True when the row's WageTypeDefinition equals wt.Configuration.WageTypeForeign under
       /// ordinal equality. A missing key throws KeyNotFoundException.
       /// </summary>
       internal  bool  IsForeignConfiguration(System.Collections.Generic.Dictionary < string, object >  y  )
 {
 return       y ["WageTypeDefinition"]. ToString() == wt.Configuration.WageTypeForeign;
 }
       /// <summary>
       /// The same code test as IsForeignConfiguration, applied to a WageType's Code instead of a
       /// dictionary column.
       /// </summary>
       internal  bool  IsForeignWageType(PY_Contract.WageType x)
 {
 return       x.Code == wt.Configuration.WageTypeForeign;
 }
    } 
  
/// <summary>
/// Picks the row whose Currency matches the currency of one wage type, wt.
/// </summary>
private sealed class  CurrencyFilter  
{
      public   PY_Contract.WageType  wt  ;
      
       public  CurrencyFilter        (    )
        {
         
        }
       /// <summary>
       /// Uses ordinal equality on the Currency column. A blank Currency in the row matches only a
       /// wage type whose Curr is also blank, and a null Curr never equals the row's text.
       /// </summary>
       internal  bool  MatchesCurrency(System.Collections.Generic.Dictionary < string, object >  x  )
 {
 return       x ["Currency"]. ToString() == wt.Curr;
 }
    } 

/// <summary>
/// Pairs wage rows with configuration rows whose validity overlaps the window from stStartPeriod to
/// stEndPeriod.
/// </summary>
private sealed class  WageTypeConfigurationJoin  
     {
       public    string  stStartPeriod  ;
            
       public     string  stEndPeriod  ;
            
       public     System.Collections.Generic.IEnumerable < System.Collections.Generic.Dictionary < string, object >  >  _wageTypesConf  ;
         public WageTypeConfigurationJoin        (    )
        {
         
        }
       /// <summary>
       /// Ignores x and returns every configuration row as a parallel query, so each input row is
       /// paired with the whole list. PLINQ does not keep source order unless AsOrdered is added,
       /// and _wageTypesConf must be non-null.
       /// </summary>
       internal  System.Collections.Generic.IEnumerable < System.Collections.Generic.Dictionary < string, object >  >  ConfigurationsParallel(System.Collections.Generic.Dictionary < string, object >  x  )
 {
 return       _wageTypesConf.AsParallel();
 }
       /// <summary>
       /// Requires pair.x's WageType to equal pair.y's WageTypeDefinition. pair.y's dates must then
       /// pass the same three-case overlap as EmployeePeriodFilter.IsEmployeeInPeriod, with
       /// stStartPeriod and stEndPeriod as inclusive bounds.
       /// </summary>
       internal  bool  IsConfiguredInPeriod(ValuePair < System.Collections.Generic.Dictionary < string, object >  , System.Collections.Generic.Dictionary < string, object >  >  pair  )
 {
 return       new    Func < bool > (() =>
         {
            if (pair.x ["WageType"]. ToString() == pair.y ["WageTypeDefinition"]. ToString())
            {
                if (pair.y ["StartDate"]. ToString().CompareTo(stStartPeriod) > 0 || pair.y ["EndDate"]. ToString().CompareTo(stStartPeriod) < 0)
                {
                    if (pair.y ["StartDate"]. ToString().CompareTo(stEndPeriod) > 0 || pair.y ["EndDate"]. ToString().CompareTo(stEndPeriod) < 0)
                    {
                        return pair.y ["StartDate"]. ToString().CompareTo( stStartPeriod) >= 0 && !( pair.y ["EndDate"]. ToString().CompareTo(stEndPeriod) > 0);
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        })();
 }
    }
    
/// <summary>
/// Matches overtime rule rows against the day type and work-schedule type of one overtime entry.
/// </summary>
private sealed class  OvertimeRuleFilter  
     {
       public     PY.WageTypeConfigurationJoin  configurationJoin  ;
            
       public     PY_Contract.PersonalOvertimeCombine  overtimeItem  ;
         public OvertimeRuleFilter        (    )
        {
         
        }
       /// <summary>
       /// Both fields must equal overtimeItem's daytype and wstype exactly. A rule row differing in
       /// either value, including case, is skipped.
       /// </summary>
       internal  bool  MatchesDayAndScheduleType(OvertimeRuleRow < string, string, string, string, string, string, string, string, PY_Contract.PHRPYCU0300 >  x  )
 {
 return       x.day_type == overtimeItem.daytype && x.ws_type == overtimeItem.wstype;
 }
    } 

    /// <summary>
    /// Joins dictionary rows with wage types of Valuation "I1" from wtDataNew. It produces new wage
    /// types clipped to where the two date ranges meet, with the rate converted to the default
    /// payroll currency.
    /// </summary>
    private sealed class  StructuredWageJoin  
     {
      public    System.Collections.Generic.List < PY_Contract.WageType >  wtDataNew  ;
            
       public     string  tglPayroll  ;
            
       public     PY  payroll  ;
            
       public     string  stDate  ;
            
       public     string  eDate  ;
         public StructuredWageJoin        (    )
        {
         
        }
       /// <summary>
       /// Ignores x and returns all of wtDataNew as a parallel query, so each row meets every wage
       /// type. The output order is not guaranteed.
       /// </summary>
       internal  System.Collections.Generic.IEnumerable < PY_Contract.WageType >  WageTypesParallel(System.Collections.Generic.Dictionary < string, object >  x  )
 {
 return       wtDataNew.AsParallel();
 }
       /// <summary>
       /// Three date conditions must all hold, along with the code and valuation. The row's range
       /// must overlap the window from stDate to stEndDate and also overlap the wage type's own
       /// range, each through the covers-start, covers-end or lies-inside cases. The row's WageType
       /// must equal the Code, and the wage type's Valuation must be exactly "I1".
       /// </summary>
       internal  bool  IsStructuredOverlap(ValuePair < System.Collections.Generic.Dictionary < string, object >  , PY_Contract.WageType >  a  )
 {
 return       ((a.x ["StartDate"]. ToString().CompareTo(stDate) <= 0 && a.x ["EndDate"]. ToString().CompareTo(stDate) >= 0) || (a.x ["StartDate"]. ToString().CompareTo(eDate) <= 0 && a.x ["EndDate"]. ToString().CompareTo(eDate) >= 0) || (a.x ["StartDate"]. ToString().CompareTo(stDate) >= 0 && a.x ["EndDate"]. ToString().CompareTo(eDate) <= 0))
                && ((a.x ["StartDate"]. ToString().CompareTo(a.y.StartDate) <= 0 && a.x ["EndDate"]. ToString().CompareTo(a.y.StartDate) >= 0) || (a.x ["StartDate"]. ToString().CompareTo(a.y.EndDate) <= 0 && a.x ["EndDate"]. ToString().CompareTo(a.y.EndDate) >= 0) || (a.x ["StartDate"]. ToString().CompareTo(a.y.StartDate) >= 0 && a.x ["EndDate"]. ToString().CompareTo(a.y.EndDate) <= 0))
                && a.x ["WageType"]. ToString() == a.y.Code && a.y.Configuration.Valuation == "I1";
 }
       /// <summary>
       /// Builds the intersection of the two ranges: StartDate is the later of the two starts and
       /// EndDate the earlier of the two ends. A row from 20240110 to 20240331 and a wage type from
       /// 20240101 to 20240131 give 20240110 to 20240131. Amount is not set and keeps its default
       /// value.
       /// </summary>
       internal  PY_Contract.WageType  ToWageType(ValuePair < System.Collections.Generic.Dictionary < string, object >  , PY_Contract.WageType >  a  )
 {
 // With Overwrite "Y" the wage type's own Rate wins and the row's Amount is ignored. Otherwise
 // Amount is unboxed straight to decimal, which throws InvalidCastException unless the row holds a
 // boxed decimal. A blank currency, or one equal to defaultCurrPayroll, keeps the amount as it is.
 // Any other currency multiplies it by GetCurrRate for tglPayroll, so 100 at a rate of 15000 gives
 // 1500000.
 return        new    PY_Contract.WageType
                {
                    StartDate = a.x ["StartDate"]. ToString().CompareTo(a.y.StartDate) <= 0 ? a.y.StartDate : a.x ["StartDate"]. ToString(),
                    EndDate = a.x ["EndDate"]. ToString().CompareTo(a.y.EndDate) <= 0 ? a.x ["EndDate"]. ToString() : a.y.EndDate,
                    Code = a.x ["WageType"]. ToString(),
                    Description = a.y.Description,
                    Flag = a.y.Flag,
                    Number = a.y.Number,
                    Rate = a.y.Configuration.Overwrite == "Y" ? a.y.Rate : String.IsNullOrWhiteSpace( a.x ["Currency"]. ToString()) || a.x ["Currency"]. ToString() == defaultCurrPayroll ? (decimal ) a.x ["Amount"] : (decimal ) a.x ["Amount"] * payroll.GetCurrRate(PY.convTypeCurrHRPayroll, a.x ["Currency"]. ToString(), defaultCurrPayroll, tglPayroll) ,
                    Configuration = a.y.Configuration
                }
 ;
 }

      }    
  
/// <summary>
/// A three-way join of dictionary rows, the payBasic rows and wage types of Valuation "I2". It
/// shares the structured join's date-clipping and rate rules.
/// </summary>
private sealed class  BasicPayWageJoin  
     {
       public     System.Collections.Generic.List < PY_Contract.WageType >  wtDataNew  ;
            
       public     string  tglPayroll  ;
            
       public     PY  payroll  ;
            
       public     string  stDate  ;
            
       public     string  eDate  ;
            
       /// <summary>
       /// Returned whole by BasicPay for every argument, so it must be non-null before the join
       /// runs.
       /// </summary>
       public     System.Collections.Generic.List < System.Collections.Generic.Dictionary < string, object >  >  payBasic  ;
         public BasicPayWageJoin        (    )
        {
         
        }
       /// <summary>
       /// Ignores x. Every input row is paired with all payBasic rows, in list order and without
       /// parallelism.
       /// </summary>
       internal  System.Collections.Generic.IEnumerable < System.Collections.Generic.Dictionary < string, object >  >  BasicPay(System.Collections.Generic.Dictionary < string, object >  x  )
 {
 return       payBasic;
 }
       /// <summary>
       /// Ignores the pair and returns all of wtDataNew as a parallel query. The order of results
       /// is not guaranteed.
       /// </summary>
       internal  System.Collections.Generic.IEnumerable < PY_Contract.WageType >  WageTypesParallel(ValuePair < System.Collections.Generic.Dictionary < string, object >  , System.Collections.Generic.Dictionary < string, object >  >  a  )
 {
 return       wtDataNew.AsParallel();
 }
       /// <summary>
       /// a.RowPair().x must overlap the window from stDate to eDate, carry a.z's Code, and overlap
       /// both a.RowPair().y's dates and a.z's dates. Each of PayrollArea, PayrollClass,
       /// PayrollGrade and PayrollType must equal y's value or be "*" on x. Only x's "*" acts as a
       /// wildcard, so y holding "*" matches only an x that also holds "*". Valuation must be
       /// exactly "I2".
       /// </summary>
       internal  bool  IsBasicPayOverlap(RowPairWithWageType < ValuePair < System.Collections.Generic.Dictionary < string, object >  , System.Collections.Generic.Dictionary < string, object >  > , PY_Contract.WageType >  a  )
 {
 return       ((a. RowPair (). x ["StartDate"]. ToString().CompareTo(stDate) <= 0 && a. RowPair (). x ["EndDate"]. ToString().CompareTo(stDate) >= 0) || (a. RowPair (). x ["StartDate"]. ToString().CompareTo(eDate) <= 0 && a. RowPair (). x ["EndDate"]. ToString().CompareTo(eDate) >= 0) || (a. RowPair (). x ["StartDate"]. ToString().CompareTo(stDate) >= 0 && a. RowPair (). x ["EndDate"]. ToString().CompareTo(eDate) <= 0))
                    && a. RowPair (). x ["WageType"]. ToString() == a.z.Code
                    && (a. RowPair (). x ["PayrollArea"]. ToString() == a. RowPair (). y ["PayrollArea"]. ToString() || a. RowPair (). x ["PayrollArea"]. ToString() == "*")
                    && (a. RowPair (). x ["PayrollClass"]. ToString() == a. RowPair (). y ["PayrollClass"]. ToString() || a. RowPair (). x ["PayrollClass"]. ToString() == "*")
                    && (a. RowPair (). x ["PayrollGrade"]. ToString() == a. RowPair (). y ["PayrollGrade"]. ToString() || a. RowPair (). x ["PayrollGrade"]. ToString() == "*")
                    && (a. RowPair (). x ["PayrollType"]. ToString() == a. RowPair (). y ["PayrollType"]. ToString() || a. RowPair (). x ["PayrollType"]. ToString() == "*")
                    && ((a. RowPair (). x ["StartDate"]. ToString().CompareTo(a. RowPair (). y ["StartDate"]. ToString()) <= 0 && a. RowPair (). x ["EndDate"]. ToString().CompareTo(a. RowPair (). y ["StartDate"]. ToString()) >= 0) || (a. RowPair (). x ["StartDate"]. ToString().CompareTo(a. RowPair (). y ["EndDate"]. ToString()) <= 0 && a. RowPair (). x ["EndDate"]. ToString().CompareTo(a. RowPair (). y ["EndDate"]. ToString()) >= 0) || (a. RowPair (). x ["StartDate"]. ToString().CompareTo(a. RowPair (). y ["StartDate"]. ToString()) >= 0 && a. RowPair (). x ["EndDate"]. ToString().CompareTo(a. RowPair (). y ["EndDate"]. ToString()) <= 0))
                    && ((a. RowPair (). x ["StartDate"]. ToString().CompareTo(a.z.StartDate) <= 0 && a. RowPair (). x ["EndDate"]. ToString().CompareTo(a.z.StartDate) >= 0) || (a. RowPair (). x ["StartDate"]. ToString().CompareTo(a.z.EndDate) <= 0 && a. RowPair (). x ["EndDate"]. ToString().CompareTo(a.z.EndDate) >= 0) || (a. RowPair (). x ["StartDate"]. ToString().CompareTo(a.z.StartDate) >= 0 && a. RowPair (). x ["EndDate"]. ToString().CompareTo(a.z.EndDate) <= 0))
                    && a.z.Configuration.Valuation == "I2";
 }
       /// <summary>
       /// Same merge as the structured join, taking the row from a.RowPair().x and the wage type from
       /// a.z. It uses the same overlap dates and the same Overwrite and currency rule for Rate.
       /// </summary>
       internal  PY_Contract.WageType  ToWageType(RowPairWithWageType < ValuePair < System.Collections.Generic.Dictionary < string, object >  , System.Collections.Generic.Dictionary < string, object >  > , PY_Contract.WageType >  a  )
 {
 // Example: with Overwrite "N", Currency blank and Amount 2500000 as a boxed decimal, Rate is
 // 2500000. With Overwrite "Y", Rate is a.z.Rate whatever the row holds. StartDate and EndDate are
 // the intersection of x's range and a.z's range.
 return        new    PY_Contract.WageType
                    {
                        StartDate = a. RowPair (). x ["StartDate"]. ToString().CompareTo(a.z.StartDate) <= 0 ? a.z.StartDate : a. RowPair (). x ["StartDate"]. ToString(),
                        EndDate = a. RowPair (). x ["EndDate"]. ToString().CompareTo(a.z.EndDate) <= 0 ? a. RowPair (). x ["EndDate"]. ToString() : a.z.EndDate,
                        Code = a. RowPair (). x ["WageType"]. ToString(),
                        Description = a.z.Description,
                        Flag = a.z.Flag,
                        Number = a.z.Number,
                        Rate = a.z.Configuration.Overwrite == "Y" ? a.z.Rate : String.IsNullOrWhiteSpace( a. RowPair (). x ["Currency"]. ToString()) || a. RowPair (). x ["Currency"]. ToString() == defaultCurrPayroll ? (decimal ) a. RowPair (). x ["Amount"] : (decimal ) a. RowPair (). x ["Amount"] * payroll.GetCurrRate(PY.convTypeCurrHRPayroll, a. RowPair (). x ["Currency"]. ToString(), defaultCurrPayroll, tglPayroll) ,
                        Configuration = a.z.Configuration
                    }
 ;
 }
      }    
 
/// <summary>
/// Carries the wage type list and the payroll instance for a self cross join of wage types.
/// </summary>
private sealed class  WageTypeCrossJoin  
     {  
       public     System.Collections.Generic.List < PY_Contract.WageType >  wtDataNew  ;
            
       public     PY  payroll  ;
         public WageTypeCrossJoin        (    )
        {
         
        }
       /// <summary>
       /// Ignores x and returns the whole of wtDataNew as a parallel query, pairing each wage type
       /// with every one in the list. wtDataNew must be non-null.
       /// </summary>
       internal  System.Collections.Generic.IEnumerable < PY_Contract.WageType >  WageTypesParallel(PY_Contract.WageType x)
 {
 return       wtDataNew.AsParallel();
 }
    } 
 

/// <summary>
/// Selects wage types of Valuation "I3" that carry item's code and are not based on the payroll's
/// thpWTCode.
/// </summary>
private sealed class  OtherIncomeFilter  
     {  
      public    PY.WageTypeCrossJoin  crossJoin  ;
            
       public     PY_Contract.WageType  item  ;
         public OtherIncomeFilter        (    )
        {
         
        }
       /// <summary>
       /// Reads crossJoin.payroll, so crossJoin, its payroll and item must all be set first.
       /// Valuation must be exactly "I3", Base must differ from thpWTCode, and Code must equal
       /// item.Code.
       /// </summary>
       internal  bool  IsOtherIncome(PY_Contract.WageType x)
 {
 return       x.Configuration.Valuation == "I3" && x.Configuration.Base != crossJoin.payroll.thpWTCode && x.Code == item.Code;
 }
    } 
    
/// <summary>
/// Compares names against one reflected field, item, which must be set before either method runs.
/// </summary>
private sealed class  FieldNameFilter <T> 
     {  
      public    System.Reflection.FieldInfo  item  ;
         public FieldNameFilter        (    )
        {
         
        }
       /// <summary>
       /// Ordinal, case-sensitive comparison with the field's declared name. IsSameFieldName gives
       /// the same result for every input.
       /// </summary>
       internal  bool  IsFieldName(string x)
 {
 return       x == item.Name;
 }
       internal  bool  IsSameFieldName(string x)
 {
 return       x == item.Name;
 }
    } 
    
/// <summary>
/// The property counterpart of FieldNameFilter, comparing names against one reflected property,
/// item.
/// </summary>
private sealed class  PropertyNameFilter <T> 
     {  
      public    System.Reflection.PropertyInfo  item  ;
         public PropertyNameFilter        (    )
        {
         
        }
       /// <summary>
       /// Ordinal, case-sensitive comparison with the property's declared name. IsSamePropertyName
       /// gives the same result for every input.
       /// </summary>
       internal  bool  IsPropertyName(string x)
 {
 return       x == item.Name;
 }
       internal  bool  IsSamePropertyName(string x)
 {
 return       x == item.Name;
 }
    } 
   
/// <summary>
/// Keeps schedule days flagged as work days that fall within the inclusive range from stDate to
/// eDate.
/// </summary>
private sealed class  WorkDayFilter  
     {  
      public    PY  payroll  ;
            
       public     string  stDate  ;
            
       public     string  eDate  ;
         public WorkDayFilter        (    )
        {
         
        }
       internal  bool  IsWorkDayInRange(PY_Contract.PersonalWorkShedule x)
 {
 // DayType must be non-null, and its Flag must equal payroll.workDayFlag. DateSpecified must sit
 // between stDate and eDate with both ends included, so a range from 20240101 to 20240107 counts
 // the work days among those seven dates.
 return       x.DayType.Flag == payroll.workDayFlag && x.DateSpecified.CompareTo(stDate) >= 0 && !(x.DateSpecified.CompareTo(eDate) > 0);
 }
    } 
   
/// <summary>
/// Applies the same work-day and inclusive date-range test as WorkDayFilter, with its own payroll,
/// stDate and eDate.
/// </summary>
private sealed class  WorkDayFilter2  
     {  
      public    PY  payroll  ;
            
       public     string  stDate  ;
            
       public     string  eDate  ;
         public WorkDayFilter2        (    )
        {
         
        }
       internal  bool  IsWorkDayInRange(PY_Contract.PersonalWorkShedule x)
 {
 return       x.DayType.Flag == payroll.workDayFlag && x.DateSpecified.CompareTo(stDate) >= 0 && !(x.DateSpecified.CompareTo(eDate) > 0);
 }
    } 
    
/// <summary>
/// Filters rows by overlap with the window from startPeriod to endPeriod and pairs them with
/// cumulation wage types or base amounts.
/// </summary>
private sealed class  CumulationFilter  
     {  
      public    System.Collections.Generic.List < PY_Contract.WageType >  wtListCum  ;
            
       /// <summary>
       /// Returned whole by CumulationBase for every row. The pairing with rows is done by cum_wt
       /// in IsCumulationBaseInPeriod.
       /// </summary>
       public     System.Collections.Generic.IEnumerable < CumulationBaseEntry < string, decimal >  >  cumulationBaseAmount  ;
            
       public     string  startPeriod  ;
            
       public     string  endPeriod  ;
         public CumulationFilter        (    )
        {
         
        }
       /// <summary>
       /// The three-case overlap used elsewhere in this file: the row covers startPeriod, covers
       /// endPeriod, or lies wholly inside the window, all with inclusive bounds. No wage type test
       /// is applied here.
       /// </summary>
       internal  bool  IsInPeriod(System.Collections.Generic.Dictionary < string, object >  x  )
 {
 return       new    Func < bool > (() =>
                        {
                            if (x ["StartDate"]. ToString().CompareTo(startPeriod) > 0 || x ["EndDate"]. ToString().CompareTo(startPeriod) < 0)
                            {
                                if (x ["StartDate"]. ToString().CompareTo(endPeriod) > 0 || x ["EndDate"]. ToString().CompareTo(endPeriod) < 0)
                                {
                                    return x ["StartDate"]. ToString().CompareTo( startPeriod) >= 0 && !( x ["EndDate"]. ToString().CompareTo(endPeriod) > 0);
                                }
                                else
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                return true;
                            }
                        })();
 }
       /// <summary>
       /// Ignores x and returns wtListCum as a parallel query, so each row is tried against every
       /// cumulation wage type.
       /// </summary>
       internal  System.Collections.Generic.IEnumerable < PY_Contract.WageType >  WageTypesParallel(System.Collections.Generic.Dictionary < string, object >  x  )
 {
 return       wtListCum.AsParallel();
 }
       /// <summary>
       /// First requires the row's WageType to equal pair.y.Code, returning false on a mismatch. It
       /// then applies the same three-case inclusive overlap as IsInPeriod to pair.x's dates.
       /// </summary>
       internal  bool  IsWageTypeInPeriod(ValuePair < System.Collections.Generic.Dictionary < string, object >  , PY_Contract.WageType >  pair  )
 {
 return       new    Func < bool > (() =>
                                {
                                    if (pair.x ["WageType"]. ToString() == pair.y.Code)
                                    {
                                        if (pair.x ["StartDate"]. ToString().CompareTo(startPeriod) > 0 || pair.x ["EndDate"]. ToString().CompareTo(startPeriod) < 0)
                                        {
                                            if (pair.x ["StartDate"]. ToString().CompareTo(endPeriod) > 0 || pair.x ["EndDate"]. ToString().CompareTo(endPeriod) < 0)
                                            {
                                                return pair.x ["StartDate"]. ToString().CompareTo( startPeriod) >= 0 && !( pair.x ["EndDate"]. ToString().CompareTo(endPeriod) > 0);
                                            }
                                            else
                                            {
                                                return true;
                                            }
                                        }
                                        else
                                        {
                                            return true;
                                        }
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                })();
 }
       /// <summary>
       /// Ignores x and returns the same base-amount sequence for each row. If that sequence is a
       /// deferred query, it is evaluated again on every call.
       /// </summary>
       internal  System.Collections.Generic.IEnumerable < CumulationBaseEntry < string, decimal >  >  CumulationBase(System.Collections.Generic.Dictionary < string, object >  x  )
 {
 return       cumulationBaseAmount;
 }
       /// <summary>
       /// Tests the overlap with three explicit cases, giving the same result as IsInPeriod. It
       /// also requires the row's WageTypeDefinition to equal pair.y.cum_wt, so a base amount is
       /// kept only for configuration rows of its own wage type.
       /// </summary>
       internal  bool  IsCumulationBaseInPeriod(ValuePair < System.Collections.Generic.Dictionary < string, object >  , CumulationBaseEntry < string, decimal >  >  pair  )
 {
 return       ((pair.x ["StartDate"]. ToString().CompareTo(startPeriod) <= 0 && pair.x ["EndDate"]. ToString().CompareTo(startPeriod) >= 0) || (pair.x ["StartDate"]. ToString().CompareTo(endPeriod) <= 0 && pair.x ["EndDate"]. ToString().CompareTo(endPeriod) >= 0) || (pair.x ["StartDate"]. ToString().CompareTo(startPeriod) >= 0 && pair.x ["EndDate"]. ToString().CompareTo(endPeriod) <= 0)) && pair.x ["WageTypeDefinition"]. ToString() == pair.y.cum_wt;
 }
      }     
  
/// <summary>
/// Applies the same work-day flag and inclusive date test as WorkDayFilter, with its own bounds.
/// </summary>
private sealed class  ActiveAssignmentWorkDayFilter  
     {  
      public    PY  payroll  ;
            
       public     string  stDate  ;
            
       public     string  eDate  ;
         public ActiveAssignmentWorkDayFilter        (    )
        {
         
        }
       internal  bool  IsWorkDayInRange(PY_Contract.PersonalWorkShedule x)
 {
 return       x.DayType.Flag == payroll.workDayFlag && x.DateSpecified.CompareTo(stDate) >= 0 && !(x.DateSpecified.CompareTo(eDate) > 0);
 }
    } 

/// <summary>
/// Applies the same work-day flag and inclusive date test, with stDate and eDate set by its own
/// caller.
/// </summary>
private sealed class  YearWorkDayFilter  
     {
      public    PY  payroll  ;
            
       public     string  stDate  ;
            
       public     string  eDate  ;
         public YearWorkDayFilter        (    )
        {
         
        }
       internal  bool  IsWorkDayInRange(PY_Contract.PersonalWorkShedule x)
 {
 return       x.DayType.Flag == payroll.workDayFlag && x.DateSpecified.CompareTo(stDate) >= 0 && !(x.DateSpecified.CompareTo(eDate) > 0);
 }
    } 

/// <summary>
/// Applies the same work-day flag and inclusive date test, with stDate and eDate set by its own
/// caller.
/// </summary>
private sealed class  YearProrateWorkDayFilter  
     {
      public    PY  payroll  ;
            
       public     string  stDate  ;
            
       public     string  eDate  ;
         public YearProrateWorkDayFilter        (    )
        {
         
        }
       internal  bool  IsWorkDayInRange(PY_Contract.PersonalWorkShedule x)
 {
 return       x.DayType.Flag == payroll.workDayFlag && x.DateSpecified.CompareTo(stDate) >= 0 && !(x.DateSpecified.CompareTo(eDate) > 0);
 }
    } 

/// <summary>
/// Applies the same work-day flag and inclusive date test as the other work-day filters in this
/// file.
/// </summary>
private sealed class  WorkDayFilter6  
     {
      public    PY  payroll  ;
            
       public     string  stDate  ;
            
       public     string  eDate  ;
         public WorkDayFilter6        (    )
        {
         
        }
       internal  bool  IsWorkDayInRange(PY_Contract.PersonalWorkShedule x)
 {
 return       x.DayType.Flag == payroll.workDayFlag && x.DateSpecified.CompareTo(stDate) >= 0 && !(x.DateSpecified.CompareTo(eDate) > 0);
 }
    } 
    
private sealed partial class  TaxCalculationScope  
{

       /// <summary>
       /// Returned whole by WageTypesParallel for every argument, so it must be non-null before
       /// that runs.
       /// </summary>
       public     System.Collections.Generic.List < PY_Contract.WageType >  wtList  ;
            
       /// <summary>
       /// Copied into both Rate and Amount by ToRegularGrossWageType, so it must hold its final
       /// total before that method runs.
       /// </summary>
       public     decimal  sumRegGross  ;
            
       public     decimal  sumRegNet  ;
            
       public     decimal  sumIrregGross  ;
            
       public     decimal  sumIrregNet  ;
            
       public     decimal  sumNonTaxableIncome  ;
            
       public     decimal  sumTotInWT  ;
            
       public     decimal  sumRegGrossInWT  ;
            
       public     decimal  sumIrregGrossInWT  ;
            
       public     decimal  sumTotGrossInWT  ;
            
       public     string  monthBeforeAwalPenyetahunan  ;
            
       public     decimal  sumTotPrevAwalTahunRegIncome  ;
            
       public     decimal  sumTotPrevAwalTahunIrregIncome  ;
            
       public     decimal  sumTotPrevRegIncome  ;
            
       public     string  monthBeforeAwalPeriodPay  ;
            
       public     decimal  sumTotPrevIrregIncome  ;
            
       public     decimal  biayaJabRegularIncome  ;
            
       public     decimal  biayaJabIrregularIncome  ;
            
       public     decimal  sumRegTaxInWT  ;
            
       public     decimal  sumIrregTaxInWT  ;
            
       public     decimal  sumAnnualRegIncome  ;
            
       public     decimal  sumAnnualGrossIncome  ;
            
       public     decimal  ptkp  ;
            
       public     decimal  sumAnnualTaxIncomeTot  ;
            
       public     decimal  sumAnnualTaxIncomeReg  ;
            
       public     decimal  sumAnnualTotTax  ;
            
       public     decimal  sumAnnualRegTax  ;
            
       public     decimal  sumPrevAwalTahunRegTax  ;
            
       public     decimal  sumPrevAwalTahunIrregTax  ;
            
       public     decimal  sumPrevRegTax  ;
            
       public     decimal  sumPrevIrregTax  ;
            
       public     decimal  sumMonthIrregTax  ;
            
       public     decimal  sumMonthRegTax  ;
            
       public     decimal  sumMonthTax  ;
            
       public     PY  payroll  ;
            
       public     PY_Contract.PayrollDataUser  payUser  ;
            
       public     System.Collections.Generic.List < System.Collections.Generic.Dictionary < string, object >  >  payBasic  ;
         public TaxCalculationScope        (    )
        {
         
        }
       /// <summary>
       /// Builds a wage type from a configuration row in the same way as
       /// SeveranceTaxScope.ToSeveranceTaxWageType, with three differences. It sets no Flag,
       /// StartDate or EndDate. It converts MinAmount and MaxAmount without the blank-to-0 default,
       /// so a blank value there throws FormatException. Convert.ToDecimal parses with the current
       /// culture's separators.
       /// </summary>
       internal  PY_Contract.WageType  ToRegularGrossWageType(System.Collections.Generic.Dictionary < string, object >  x  )
 {
 return       new    PY_Contract.WageType
                {
                    Code = x ["WageTypeDefinition"]. ToString(),
                    Description = x ["WTDefinitionDesc"]. ToString(),
                    Number = 1,
                    Rate = sumRegGross,
                    Amount = sumRegGross,
                    Configuration = new PY_Contract.PHRPYCU0300
                    {
                        StartDate = x ["StartDate"]. ToString(),
                        EndDate = x ["EndDate"]. ToString(),
                        WageTypeDefinition = x ["WageTypeDefinition"]. ToString(),
                        WTDefinitionDesc =  x ["WTDefinitionDesc"]. ToString(),
                        CalculationDescription = x ["CalculationDescription"]. ToString(),
                        Sequence = x ["Sequence"]. ToString(),
                        GrossupSequence = x ["GrossupSequence"]. ToString(),
                        WageGroup = x ["WageGroup"]. ToString(),
                        Type = x ["Type"]. ToString(),
                        Regular = x ["Regular"]. ToString(),
                        Taxable = x ["Taxable"]. ToString(),
                        PreTax = x ["PreTax"]. ToString(),
                        Valuation = x ["Valuation"]. ToString(),
                        Overwrite = x ["Overwrite"]. ToString(),
                        IsPesangon = x ["IsPesangon"]. ToString(),
                        Base = x ["Base"]. ToString(),
                        Percentage = Convert.ToDecimal( x ["Percentage"]. ToString()),
                        MinAmount = Convert.ToDecimal ( x ["MinAmount"]. ToString()),
                        MaxAmount = Convert.ToDecimal ( x ["MaxAmount"]. ToString()),
                        AmountRangeMsgType = x ["AmountRangeMsgType"]. ToString(),
                        TaxSubsidy = x ["TaxSubsidy"]. ToString(),
                        Prorate1 = x ["Prorate1"]. ToString(),
                        Prorate2 = x ["Prorate2"]. ToString(),
                        Prorate3 = x ["Prorate3"]. ToString(),
                        ProrateType = x ["ProrateType"]. ToString(),
                        ProrateMethod = x ["ProrateMethod"]. ToString(),
                        DebitAcc = x ["DebitAcc"]. ToString(),
                        CreditAcc = x ["CreditAcc"]. ToString(),
                        BudgetAcc = x ["BudgetAcc"]. ToString(),
                        IncludeToBudget = x ["IncludeToBudget"]. ToString(),
                        IncludeToVacancyBudget = x ["IncludeToVacancyBudget"]. ToString(),
                        SPTNo = x ["SPTNo"]. ToString(),
                        RecapNo = x ["RecapNo"]. ToString(),
                        IsActive = x ["IsActive"]. ToString(),
                        Deduction = x ["Deduction"]. ToString(),
                        DeductionPercentage = x ["DeductionPercentage"]. ToString(),
                        WageTypeGenerated = x ["WageTypeGenerated"]. ToString(),
                        WTGeneratedPercentage = Convert.ToDecimal ( x ["WTGeneratedPercentage"]. ToString()),
                        WageTypeForeign = x ["WageTypeForeign"]. ToString(),
                        WTForeignConvType = x ["WTForeignConvType"]. ToString(),
                        Notes = x ["Notes"]. ToString(),
                        CreateBy = x ["CreateBy"]. ToString(),
                        CreateDate = x ["CreateDate"]. ToString(),
                        ChangeBy = x ["ChangeBy"]. ToString(),
                        ChangeDate = x ["ChangeDate"]. ToString()
                    }
                } ;
 }
       /// <summary>
       /// Ignores x and returns all of wtList as a parallel query, pairing each wage type with the
       /// whole list in no guaranteed order.
       /// </summary>
       internal  System.Collections.Generic.IEnumerable < PY_Contract.WageType >  WageTypesParallel(PY_Contract.WageType x)
 {
 return       wtList.AsParallel();
 }
       }
    

    }
}
