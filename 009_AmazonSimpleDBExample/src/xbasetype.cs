namespace GISRecorder2
{
    public enum xbasetype
    {
        /// <summary>
        /// The numbers are this program's own index, not the field-type byte. The letter in each
        /// comment is the byte read from the file.
        /// </summary>
        character = 0      //'C'
, number = 1   //'N'
, Boolean = 2    //'L'
, date = 3    //'D'
, memo = 4     //'M' memo constituents for example amortization table are 'V','U','L'
, floatingpoint = 5     //'F'

, charnamevariable = 6     //'V'

, binary = 7     //'B'
, general = 8     //'G'
, picture = 9     //'P'
, currency = 10    //'Y'

, datetime = 11    //'T'
        ,integer = 12     //'I'
        ,varifield = 13    //'V'
        ,sqlvariant = 14      //'X'
        ,timestamp = 15    //'@'
        ,dubble = 16  //'O'

    //  character types 'G' -- really a  binary character   and 'X' -- really a not null char                 added in 2.7
        ,autoinc = 17   //'+'    integer that automatically increments for each record added
    };
}
