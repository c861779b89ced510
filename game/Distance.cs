/// <summary>
/// Provides Levenshtein distance calculation
/// </summary>
public class Distance
{
    /// <summary>
    /// Find minimum of the three
    /// </summary>
    /// <param name="a">a</param>
    /// <param name="b">b</param>
    /// <param name="c">c</param>
    /// <returns>Minimum value</returns>
    private static int Minimum(int a, int b, int c) {
        int mi;
        mi = a;
        if (b < mi) {
          mi = b;
        }
        if (c < mi) {
          mi = c;
        }
        return mi;
    }


    /// <summary>
    /// Find Levenshtein distance
    /// </summary>
    /// <param name="s">First string</param>
    /// <param name="t">Second string</param>
    /// <returns>Lenvenshtein distance</returns>
    public static int LD (string s, string t) {   
       // Example: LD("kitten", "sitting") is 3. Memory is (n+1)*(m+1) ints.
       int [,]d; // matric 
       int n; // length of s 
       int m; // length of t 
       int i; // iterates through s
       int j; // iterates through t
       char s_i; // ith character of s
       char t_j; // jth character of t
       int cost; // cost

       // Step 1

       n = s.Length;
       m = t.Length;
       // With one side empty, the distance is the other length, all insertions.
       if (n == 0) {
         return m;
       }
       if (m == 0) {
         return n;
       }
       // d[i,j] holds the distance between the first i symbols of s and the first j of t.
       d = new int[n+1,m+1];

       // Step 2

       for (i = 0; i <= n; i++) {
         // First column and row: distance from a prefix to the empty sequence.
         d[i, 0] = i;
       }

       for (j = 0; j <= m; j++) {
         d[0, j] = j;
       }

       // Step 3

       for (i = 1; i <= n; i++) {

         s_i = s[i - 1];

         // Step 4

         for (j = 1; j <= m; j++) {

            t_j = t[j - 1];

            // Step 5

            if (s_i == t_j) {
               // Equal symbols carry over the diagonal at no cost; otherwise one substitution.
               cost = 0;
            }
            else {
               cost = 1;
            }

            // Step 6

            d[i, j] = Minimum (d[i - 1, j] + 1, d[i, j - 1] + 1, d[i - 1, j - 1] + cost);
         }
       }

       // Step 7

       return d[n, m];
    }

    /// <summary>
    /// Same algorithm over direction arrays, each int one symbol; neither array may be null.
    /// </summary>
    public static int LD( int[] s, int[] t) {   

        int [,]d; // matric 
        int n; // length of s 
        int m; // length of t 
        int i; // iterates through s
        int j; // iterates through t
        int s_i; // ith character of s
        int t_j; // jth character of t
        int cost; // cost

        // Step 1
        n = s.Length;
        m = t.Length;
        if (n == 0) {
            return m;
        }
        if (m == 0) {
            return n;
        }

        d = new int[n+1,m+1];

        // Step 2
        for (i = 0; i <= n; i++) {
            d[i, 0] = i;
        }

        for (j = 0; j <= m; j++) {
            d[0, j] = j;
        }

        // Step 3
        for (i = 1; i <= n; i++) {

            s_i = s[i - 1];

            // Step 4
            for (j = 1; j <= m; j++) {

                t_j = t[j - 1];

                // Step 5

                if (s_i == t_j) {
                    cost = 0;
                } else {
                    cost = 1;
                }

                // Step 6
                d[i, j] = Minimum (d[i - 1, j] + 1, d[i, j - 1] + 1, d[i - 1, j - 1] + cost);
            }
        }

        // Step 7
        return d[n, m];
    }
}
