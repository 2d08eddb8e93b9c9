<html><body><table>
<tr><td>Total</td><td>3410</td></tr>
<tr><td>Scanner</td><td>1500</td><td>300</td><td>1200</td></tr>
</table></body></html>
