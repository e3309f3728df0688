namespace LANNOLOR.Solutions.Generic { }
